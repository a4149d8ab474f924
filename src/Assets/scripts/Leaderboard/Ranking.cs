using System;

[Serializable]
public class Ranking
{
    public int Num;
    public string rank;
    public string username;
    public string userid;
    public int score;
}
