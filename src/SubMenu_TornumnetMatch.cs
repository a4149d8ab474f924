/*
 * Lists the current user's matches in a tournament, runs the countdown for user tournaments and
 * opens the standings and results views. draw sets the type and team list, then refresh filters
 * and redraws the match rows; in the national league it also advances the league once every listed
 * match has been played. Update runs the timer only for user tournaments and, at zero, closes this
 * view and opens the reward panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SubMenu_TornumnetMatch : MonoBehaviour
{
    public Text TimeLeft;
    public tornoment mytor;
    public GameObject ObjDraw;
    public Transform Root;
    /// <summary>
    /// Start time of the tournament in unix seconds; the end is this plus mytor.len.
    /// </summary>
    int Startunix;
    public TorType MyType;


    public List<Match> AllMyMatch = new List<Match>();
    public List<TornomentTeamData> AllTeamData = new List<TornomentTeamData>();
    public SubMenu_Table TableCtrl;
    public Tournament_ResultsCtrl resultCtrl;

    bool TimerStart;


    public void draw(tornoment T,List<TornomentTeamData> TeamData,SubMenu_TornumnetMatch.TorType Typ)
    {
        // MyType and AllTeamData are set before refresh because it filters rows and looks up
        // opponents with them.
        MyType = Typ;
        AllTeamData = TeamData;
        Startunix = T.tornomentstartunix;
        refresh(T);
        gameObject.SetActive(true);

        if(MyType == TorType.Usertournament)
        {
            TimerStart = true;
        }
        else
        {
            TimerStart = false;
        }
   
    }

    public void refresh(tornoment T)
    {
        mytor = T;
        AllMyMatch.Clear();
        int MyMatchLevel = 0;
        // Upper bound for the search for the lowest-numbered unplayed match, whose level decides
        // which rows are shown.
        int MinMatchNuber = 50000;
        for(int a = 0; a < T.matchs.Count;a++)
        {
            if(MyType == TorType.NatioalLegue)
            {
                // National league rows are the matches involving the creator; a match with no sets
                // is treated as unplayed.
                if(T.matchs[a].home == T.creatoruserid || T.matchs[a].away == T.creatoruserid)
                {
                    AllMyMatch.Add(T.matchs[a]);
                    if(T.matchs[a].sets.Count <= 0 && MinMatchNuber > T.matchs[a].matchid)
                    {
                        MinMatchNuber = T.matchs[a].matchid;
                        MyMatchLevel = T.matchs[a].torlevel;
                    }
                }
            }
            else 
            {
                // User tournament rows are the matches where the current user is home.
                if (T.matchs[a].home == MainMenuCtrl.Ins.user.id)
                {
                    AllMyMatch.Add(T.matchs[a]);
                }
            }

        }
        Debug.Log("mymatchlevel:" + MyMatchLevel);
        for (int a = 0; a < Root.childCount; a++)
        {
            Destroy(Root.GetChild(a).gameObject);
        }
        // Stays true only if every listed match has at least one set; an empty list also leaves it
        // true.
        bool isend = true;
        for (int a = 0; a < AllMyMatch.Count; a++)
        {
            if(AllMyMatch[a].sets.Count <=0)
            {
                isend = false;
            }
            // The national league shows just the level of the next unplayed match; with none left,
            // MyMatchLevel stays 0.
            if (AllMyMatch[a].torlevel == MyMatchLevel || MyType == TorType.Usertournament)
            {
                GameObject Tem = Instantiate(ObjDraw, Root.position, Root.rotation);
                Tem.transform.SetParent(Root);
                Tem.transform.localScale = new Vector3(1, 1, 1);
                // The opponent is normally the away side; in the national league, when the creator
                // is away, it is the home side.
                int index = GetIndex(AllMyMatch[a].away);
                if (MyType == TorType.NatioalLegue && AllMyMatch[a].away == T.creatoruserid)
                {
                    index = GetIndex(AllMyMatch[a].home);
                }
                Debug.Log(AllMyMatch[a].away + "    " + index);
                Tem.GetComponent<TorurmntMatchObj>().Draw(T.id, AllMyMatch[a], AllTeamData[index], MyType);
            }
        }
        if(MyType == TorType.NatioalLegue)
        {
            Debug.Log("EndMatch:"+ isend);
            if (isend)
            {
                if (mytor.id == "NL_Level1")
                {
                    WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Tor_Ctrl.GoLevel2();
                }
                else if (mytor.id == "NL_Level2")
                {
                    WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Tor_Ctrl.GoZarbdari();

                }
            }
        }
    }

    public void Close()
    {
        WindowsCtrl.Ins.subtournament.List.SetActive(true);
    }


    /// <summary>
    /// National league tables count home and away matches, and user tournaments only home ones,
    /// matching the rows listed by refresh.
    /// </summary>
    public void CaclAndShowTable()
    {
        if(MyType == TorType.NatioalLegue)
        {
            TableCtrl.Draw(mytor, AllTeamData,true);
        }
        else
        {
            TableCtrl.Draw(mytor, AllTeamData,false);
        }
        
    }

    public void ShowResults()
    {
        resultCtrl.Draw(mytor, AllTeamData);
    }

    public void GoArrange()
    {
        WindowsCtrl.Ins.Go_Arange();

    }

    public int GetIndex(string id)
    {
        int re = -1;
        for (int a = 0; a < AllTeamData.Count; a++)
        {
            if (AllTeamData[a].id == id)
            {
                re = a;
            }
        }
        return re;
    }

    public enum TorType
    {
        NatioalLegue,
        Usertournament
    }

    void Update()
    {
        if (TimerStart)
        {
            // Example: start 1000, len 600 and now 1500 leave 100 seconds; at 1600 or later the
            // view closes and the reward panel opens once, since TimerStart is cleared.
            int lefttime = Startunix + mytor.len - MainMenuCtrl.Ins.server.Now_unix;

            if (lefttime > 0)
            {
                TimeLeft.text = WindowsCtrl.Ins.IntToShortTime(lefttime);
            }
            else
            {
                this.gameObject.SetActive(false);
                WindowsCtrl.Ins.TorReward.show();
                TimeLeft.text = "END";
                TimerStart = false;
            }
        }
    }
}
