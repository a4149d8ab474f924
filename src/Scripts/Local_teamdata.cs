using System;
using SimpleJSON;

[Serializable]
public class Local_teamdata : teamdata
{
    public string teamid;

    public void Clone(Local_teamdata T)
    {
        base.Clone(T);
        teamid = T.teamid;
    }

    public new void init_with_player_with_json(JSONNode s)
    {
        base.init_with_player_with_json(s);
        teamid = s["teamid"].Value;
    }
}
