using System;
using System.Collections.Generic;
using RestSharp;
using SimpleJSON;
using UnityEngine;

[Serializable]
public class Match
{
    public string home;
    public string away;
    public int matchid;
    public int torlevel;
    public List<Set> sets = new List<Set>();

    public Match()
    {
    }

    public Match(string home, string away, int matchid, int torlevel)
    {
        this.home = home;
        this.away = away;
        this.matchid = matchid;
        this.torlevel = torlevel;
    }

    public void Clone(Match m)
    {
        home = m.home;
        away = m.away;
        matchid = m.matchid;
        torlevel = m.torlevel;
        sets.Clear();
        for (int i = 0; i < m.sets.Count; i++)
        {
            sets.Add(new Set(m.sets[i].setNUM, m.sets[i].homeScore, m.sets[i].awayScore));
        }
    }

    public MatchResult MatchResultState()
    {
        return MatchResultState(0);
    }

    // with maxpoint only the ended sets (maxpoint reached with 2 points lead) are counted
    public MatchResult MatchResultState(int maxpoint)
    {
        MatchResult R = new MatchResult();
        for (int i = 0; i < sets.Count; i++)
        {
            R.HomePointWins += sets[i].homeScore;
            R.AwayPointWins += sets[i].awayScore;
            if (maxpoint > 0 && !sets[i].Ended(maxpoint))
                continue;
            if (sets[i].homeScore > sets[i].awayScore) R.HomeSetWins++;
            else if (sets[i].awayScore > sets[i].homeScore) R.AwaySetWins++;
        }
        return R;
    }

    public JsonObject ToJson()
    {
        JsonObject x = new JsonObject();
        x.Add("home", home);
        x.Add("away", away);
        x.Add("matchid", matchid);
        x.Add("torlevel", torlevel);
        x.Add("sets", ToJsonSets());
        return x;
    }

    public void FromJson(JSONNode J)
    {
        home = J["home"].Value;
        away = J["away"].Value;
        matchid = J["matchid"].AsInt;
        torlevel = J["torlevel"].AsInt;
        sets.Clear();
        for (int i = 0; i < J["sets"].Count; i++)
        {
            sets.Add(new Set(J["sets"][i]["setNUM"].AsInt, J["sets"][i]["homeScore"].AsInt, J["sets"][i]["awayScore"].AsInt));
        }
    }

    public JsonArray ToJsonSets()
    {
        JsonArray arr = new JsonArray();
        for (int i = 0; i < sets.Count; i++)
        {
            JsonObject s = new JsonObject();
            s.Add("setNUM", sets[i].setNUM);
            s.Add("homeScore", sets[i].homeScore);
            s.Add("awayScore", sets[i].awayScore);
            arr.Add(s);
        }
        return arr;
    }

    // plays the match without the court: each point goes to a side by the teams' rates,
    // sets to the game's match point with 2 points lead, first to 3 sets
    public void Similation(teamdata H, teamdata A)
    {
        H.CalsAbit();
        A.CalsAbit();
        int HRate = H.TeamRate();
        int ARate = A.TeamRate();
        int maxpoint = MainMenuCtrl.Ins.server.matchpoint;
        int HomeWin = 0, AwayWin = 0;
        sets.Clear();
        while (HomeWin < 3 && AwayWin < 3)
        {
            Set s = new Set(sets.Count, 0, 0);
            while (!s.Ended(maxpoint))
            {
                if (UnityEngine.Random.Range(0, HRate + ARate) < HRate) s.homeScore++;
                else s.awayScore++;
            }
            if (s.homeScore > s.awayScore) HomeWin++;
            else AwayWin++;
            sets.Add(s);
        }
    }
}

[Serializable]
public class Set
{
    public int setNUM;
    public int homeScore;
    public int awayScore;

    public Set()
    {
    }

    public Set(int setNUM, int homeScore, int awayScore)
    {
        this.setNUM = setNUM;
        this.homeScore = homeScore;
        this.awayScore = awayScore;
    }

    // a set ends when one side has reached maxpoint with 2 points lead
    public bool Ended(int maxpoint)
    {
        return (homeScore >= maxpoint || awayScore >= maxpoint) && Mathf.Abs(homeScore - awayScore) >= 2;
    }
}
