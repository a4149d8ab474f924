using System;
using System.Collections.Generic;
using SimpleJSON;

[Serializable]
public class TornomentCenter
{
    public List<tornoment> All_Tornoment = new List<tornoment>();
    public List<TornomentTeamData> Tornoment_Team_Data = new List<TornomentTeamData>();

    public TornomentCenter()
    {
    }

    public void Init(JSONNode json)
    {
        All_Tornoment.Clear();
        Tornoment_Team_Data.Clear();
        for (int i = 0; i < json["tordata"].Count; i++)
        {
            tornoment t = new tornoment();
            t.init_with_json(json["tordata"][i]);
            All_Tornoment.Add(t);
        }
        for (int i = 0; i < json["teamdata"].Count; i++)
        {
            TornomentTeamData teamData = new TornomentTeamData();
            teamData.InitJson(json["teamdata"][i]);
            Tornoment_Team_Data.Add(teamData);
        }
    }

    public void UpdateMatch(string torId, Match m)
    {
        tornoment T = GetTor(torId);
        for (int i = 0; i < T.matchs.Count; i++)
        {
            if (T.matchs[i].matchid == m.matchid)
            {
                T.matchs[i].Clone(m);
            }
        }
    }

    public tornoment GetTor(string id)
    {
        tornoment T = new tornoment();
        for (int i = 0; i < All_Tornoment.Count; i++)
        {
            if (All_Tornoment[i].id == id)
            {
                T = All_Tornoment[i];
            }
        }
        return T;
    }

    public void removeTor(string id)
    {
        All_Tornoment.RemoveAll(t => t.id == id);
    }

    public void ApplayTor(tornoment T)
    {
        for (int i = 0; i < All_Tornoment.Count; i++)
        {
            if (All_Tornoment[i].id == T.id)
            {
                All_Tornoment[i] = T;
                return;
            }
        }
        All_Tornoment.Add(T);
    }

    public int GetTeamDataForCreator(string creatorId)
    {
        int index = -1;
        for (int i = 0; i < Tornoment_Team_Data.Count; i++)
        {
            if (Tornoment_Team_Data[i].id == creatorId)
            {
                index = i;
            }
        }
        return index;
    }
}
