using System;
using System.Collections.Generic;
using RestSharp;
using SimpleJSON;

[Serializable]
public class tornoment
{
    public string id;
    public string name;
    public string creatoruserid;
    public List<string> joineduserid = new List<string>();
    public List<Match> matchs = new List<Match>();
    public int capcity;
    public int rewardtype;
    public int len;
    public int tornomentstartunix;

    public tornoment()
    {
    }

    public void init_with_json(JSONNode s)
    {
        id = s["_id"].Value;
        name = s["name"].Value;
        creatoruserid = s["creatoruserid"].Value;
        capcity = s["capcity"].AsInt;
        rewardtype = s["rewardtype"].AsInt;
        len = s["len"].AsInt;
        tornomentstartunix = s["tornomentstartunix"].AsInt;
        joineduserid.Clear();
        for (int i = 0; i < s["joineduserid"].Count; i++)
        {
            joineduserid.Add(s["joineduserid"][i].Value);
        }
        matchs.Clear();
        for (int i = 0; i < s["matchs"].Count; i++)
        {
            Match m = new Match();
            m.FromJson(s["matchs"][i]);
            matchs.Add(m);
        }
    }

    public JsonObject ToJson()
    {
        JsonObject x = new JsonObject();
        x.Add("_id", id);
        x.Add("name", name);
        x.Add("creatoruserid", creatoruserid);
        x.Add("capcity", capcity);
        x.Add("rewardtype", rewardtype);
        x.Add("len", len);
        x.Add("tornomentstartunix", tornomentstartunix);
        JsonArray users = new JsonArray();
        for (int i = 0; i < joineduserid.Count; i++)
        {
            users.Add(joineduserid[i]);
        }
        x.Add("joineduserid", users);
        JsonArray arr = new JsonArray();
        for (int i = 0; i < matchs.Count; i++)
        {
            arr.Add(matchs[i].ToJson());
        }
        x.Add("matchs", arr);
        return x;
    }

    public void Clone(tornoment t)
    {
        id = t.id;
        name = t.name;
        creatoruserid = t.creatoruserid;
        capcity = t.capcity;
        rewardtype = t.rewardtype;
        len = t.len;
        tornomentstartunix = t.tornomentstartunix;
        joineduserid = new List<string>(t.joineduserid);
        matchs = new List<Match>();
        for (int i = 0; i < t.matchs.Count; i++)
        {
            Match m = new Match();
            m.Clone(t.matchs[i]);
            matchs.Add(m);
        }
    }

    public bool ISAllMatchEnd()
    {
        for (int i = 0; i < matchs.Count; i++)
        {
            if (matchs[i].sets.Count <= 0) return false;
        }
        return true;
    }
}
