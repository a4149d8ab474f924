using System;
using SimpleJSON;

[Serializable]
public class match_history_List
{
    public string teamname;
    public string userid;
    public int logoid;
    public int setwin;
    public int setloss;

    public void Init(JSONNode J)
    {
        teamname = J["teamname"].Value;
        userid = J["userid"].Value;
        logoid = J["logoid"].AsInt;
        setwin = J["setwin"].AsInt;
        setloss = J["setloss"].AsInt;
    }
}
