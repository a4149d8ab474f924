using System;
using SimpleJSON;

[Serializable]
public class TornomentTeamData
{
    public string id;
    public string userid;
    public string username;
    public string onesignal_userid;
    public teamdata team = new teamdata();

    public TornomentTeamData()
    {
    }

    public void InitJson(JSONNode s)
    {
        id = s["_id"].Value;
        userid = s["userid"].Value;
        username = s["username"].Value;
        onesignal_userid = s["onesignal_userid"].Value;
        team.init_with_json(s["teamdata"]);
    }
}
