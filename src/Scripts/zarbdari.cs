using System;

// the knockout stage of the national league: group winners against the other group's runner-up
[Serializable]
public class zarbdari : tornoment
{
    public string Gr_A_1;
    public string Gr_A_2;
    public string Gr_B_1;
    public string Gr_B_2;
}
