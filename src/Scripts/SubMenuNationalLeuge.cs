/*
 * Holds the national team table for the league menu. Show fills the base player list, parses the
 * team JSON from txt with each team's players filtered by nation, and opens the day-match view.
 * GetTeam and LocalTeamToTeam turn a team id into a teamdata for match screens, and DrawDayMatch
 * and DrawTournoment switch between the day and tournament controllers.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class SubMenuNationalLeuge : MonoBehaviour {

    public List<Local_teamdata> AllTeam = new List<Local_teamdata>();


    public TextAsset txt;

    public MeldarioTAB MyTab;
    public NationalLegue_Tor National_Tor_Ctrl;
    public NationalLegue_Day National_Day_Ctrl;

    public Local_teamdata GetTeam(string id)
    {
        // Starts empty and is filled by Clone from the last entry with this id; an unknown id
        // returns the empty object.
        Local_teamdata T = new Local_teamdata();
        for (int i = 0; i < AllTeam.Count; i++)
        {
            if (AllTeam[i].teamid == id)
            {
                T.Clone(AllTeam[i]);             
            }
        }
        return T;
    }
    public void FullTeam(string txt)
    {
        JSONNode teams = JSONNode.Parse(txt);
        AllTeam.Clear();
        for (int i = 0; i < teams.Count; i++)
        {

            Local_teamdata loc_teamdata = new Local_teamdata();
            loc_teamdata.init_with_player_with_json(teams[i]);

            loc_teamdata.players = WindowsCtrl.Ins.subMenuTransfer.findplayer.Player_Circulate.FilterByNation(loc_teamdata.teamid);
            AllTeam.Add(loc_teamdata);
        }
    }
    public teamdata LocalTeamToTeam(string id)
    {
        Local_teamdata L = GetTeam(id);

        // Only the name, logo, both shirts and the players are carried over.
        teamdata T = new teamdata();
        T.teamname = L.teamname;
        T.logoid = L.logoid;
        T.homeshirt = L.homeshirt;
        T.awayshirt = L.awayshirt;
        T.players = L.players;
        return T;
    }
	//---------درخواست لیست جدولی برای تمام تیم ها یا لیست مسابقات برای روز
	
	public void Show() 
    {
        // Runs before FullTeam because FullTeam's FilterByNation call reads from the same
        // Player_Circulate.
        WindowsCtrl.Ins.subMenuTransfer.findplayer.Player_Circulate.Full_BacePlayerList(WindowsCtrl.Ins.subMenuTransfer.findplayer.source.text);
        FullTeam(txt.text);
        MyTab.Btn1Sel();
        MyTab.gameObject.SetActive(false);
        DrawDayMatch();
    }

    public void DrawDayMatch()
    {
        National_Tor_Ctrl.gameObject.SetActive(false);
        National_Day_Ctrl.gameObject.SetActive(true);
        National_Day_Ctrl.GetList();
    }
    public void DrawTournoment()
    {
        National_Tor_Ctrl.gameObject.SetActive(true);
        National_Day_Ctrl.gameObject.SetActive(false);
        National_Tor_Ctrl.Init();
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
