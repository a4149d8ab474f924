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

    public void init_with_json(JSONNode json)
    {
        id = json["_id"].Value;
        name = json["name"].Value;
        creatoruserid = json["creatoruserid"].Value;
        capcity = json["capcity"].AsInt;
        rewardtype = json["rewardtype"].AsInt;
        len = json["len"].AsInt;
        tornomentstartunix = json["tornomentstartunix"].AsInt;
        joineduserid.Clear();
        for (int i = 0; i < json["joineduserid"].Count; i++)
        {
            joineduserid.Add(json["joineduserid"][i].Value);
        }
        matchs.Clear();
        for (int i = 0; i < json["matchs"].Count; i++)
        {
            Match m = new Match();
            m.FromJson(json["matchs"][i]);
            matchs.Add(m);
        }
    }

    public JsonObject ToJson()
    {
        JsonObject json = new JsonObject();
        json.Add("_id", id);
        json.Add("name", name);
        json.Add("creatoruserid", creatoruserid);
        json.Add("capcity", capcity);
        json.Add("rewardtype", rewardtype);
        json.Add("len", len);
        json.Add("tornomentstartunix", tornomentstartunix);
        JsonArray users = new JsonArray();
        for (int i = 0; i < joineduserid.Count; i++)
        {
            users.Add(joineduserid[i]);
        }
        json.Add("joineduserid", users);
        JsonArray arr = new JsonArray();
        for (int i = 0; i < matchs.Count; i++)
        {
            arr.Add(matchs[i].ToJson());
        }
        json.Add("matchs", arr);
        return json;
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
