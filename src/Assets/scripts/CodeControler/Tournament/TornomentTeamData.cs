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

    public void InitJson(JSONNode json)
    {
        id = json["_id"].Value;
        userid = json["userid"].Value;
        username = json["username"].Value;
        onesignal_userid = json["onesignal_userid"].Value;
        team.init_with_json(json["teamdata"]);
    }
}
