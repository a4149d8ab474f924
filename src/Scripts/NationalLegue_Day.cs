/*
 * Drives the day-match screen: GetList asks the Backtory cloud function GetDayMatch for the day's
 * matches and stores them in All_DAY_Match, and DrawList spawns one DayMatchObj row per match. A
 * row opens the DayMatchSelTeam panel through ShowPanel, whose side buttons call StartMatch; that
 * posts Start_DayMatch, records the match in the user's My_DayMatch list, charges the entry cost
 * and hands both teams to the pre-match screen. After play, SetResult posts the set score to
 * SetDayMatchResult, credits the returned award and updates the same record. Match ids whose
 * reward video finished are kept in VedioOfferList and persisted in PlayerPrefs, and rows read
 * this list to unlock revenge.
 */
using System;
using System.Collections.Generic;
using Backtory.Core.Public;
using RestSharp;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class NationalLegue_Day : MonoBehaviour
{

	public DayMatchSelTeam Day_Match_Sel_Team;
    public GameObject Day_Match_List;
    public Text Time;
    public GameObject NoMatchMsg;
    /// <summary>
    /// Replaced on each successful GetList response; DrawList draws one row per entry.
    /// </summary>
    public List<Day_Match> All_DAY_Match = new List<Day_Match>();
    /// <summary>
    /// Set by DayMatchObj.Requestvedio before an ad is shown and consumed by EndVedio.
    /// </summary>
    public string LastIdVedioOffer;

    public void EndVedio()
    {
        BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.Home, null);
        // Appended without a duplicate check, and isInList still answers true for repeated ids.
        // Saving and redrawing right away lets this match's row switch from the video button to
        // the revenge button.
        VedioOfferList.Add(LastIdVedioOffer);
        SaveList();
        DrawList();
    }
	//---دریافت لیست مسابقات امروز و دریافت نمایش پنل لیست آنها/درخواست به سرور
	public void GetList()
	{
        // Reloads watched-video ids from PlayerPrefs before any row is drawn, since rows consult
        // isInList.
        GetvedioList();
		WindowsCtrl.Ins.loading.StartLoading();
		RestSharp.JsonObject para = new RestSharp.JsonObject();
        // Cleared again in the callback so that, if two requests overlap, the list holds only the
        // latest response rather than both. On failure it stays empty and nothing is redrawn.
        All_DAY_Match.Clear();
        para.Add("type", 1);
        BacktoryCloudcode.RunInBackground<string>("GetDayMatch", para, backtoryResponse =>
		{
			WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                All_DAY_Match.Clear();

                // The body is a JSON array with one object per match, each read by Day_Match.Init.
                JSONNode RES = JSONNode.Parse(backtoryResponse.Body);
                for (int i = 0; i < RES.Count; i++)
                {
                    Day_Match temp = new Day_Match();
                    temp.Init(RES[i]);
                    All_DAY_Match.Add(temp);
                }
               
                WindowsCtrl.Ins.subtournament.show(true);
                DrawList();
            }
            else
            {
                // MsgCallback has no branch for the "GetTORData" key, so answering this message
                // does nothing further.
                WindowsCtrl.Ins.msgctrl.ShowMessage("GetTORData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                
            }
		});
	}
    public void ShowPanel(Day_Match Day_Match)
    {
        
        // Builds both teams from the local team table by id; an unknown id yields the empty team
        // that GetTeam returns.
        teamdata H = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Day_Match.HomeID);
        teamdata A = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Day_Match.AwayID);

        H.MakeArange();
        A.MakeArange();
    
        Day_Match_Sel_Team.Draw(Day_Match, H, A);
       
        Day_Match_List.gameObject.SetActive(false);

        WindowsCtrl.Ins.SubMenu_NationalLeuge.MyTab.gameObject.SetActive(false);
        WindowsCtrl.Ins.SideWin.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only swaps the panel and the list; MyTab and SideWin, hidden by ShowPanel, are left as they
    /// are.
    /// </summary>
    public void BackFromSelTeam()
    {
        Day_Match_Sel_Team.gameObject.SetActive(false);
        Day_Match_List.gameObject.SetActive(true);
    }
    public void MsgCallback(MsgResult Res)
    {
        // Both coin prompts in StartMatch use the "neddeGEM" key with a question box. MsgCtrl
        // delivers the answer here through SendMessage, and only OK opens the coin shop.
        if (Res.Result && Res.Key == "neddeGEM")
        {
            WindowsCtrl.Ins.GoShopCOIN();
        }       
    }
    public void StartMatch(Day_Match mymatch, string myteam, teamdata H, teamdata A)
	{
        // Checked locally first; the server can still refuse with the plain body "costneeded",
        // which is handled the same way below.
        if (MainMenuCtrl.Ins.user.coin < mymatch.PlayCost)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_coin_nedded"), MsgBoxType.question, gameObject, true);	
        }
        else
        {
            WindowsCtrl.Ins.loading.StartLoading();
            RestSharp.JsonObject para = new RestSharp.JsonObject();
            para.Add("profileid", MainMenuCtrl.Ins.user.id);
            para.Add("daymatchid", mymatch._id);
            para.Add("myteam", myteam);
            para.Add("cost", mymatch.PlayCost);
            //------- درخواست رو بفرست
            BacktoryCloudcode.RunInBackground<string>("Start_DayMatch", para, backtoryResponse =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {

                    if (backtoryResponse.Body == "costneeded")
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_coin_nedded"), MsgBoxType.question, gameObject, true);
                    }
                    else
                    {
                        // Only "Revenge" is read from the reply; the new record starts with no
                        // sets.
                        JSONNode RES = JSONNode.Parse(backtoryResponse.Body);

                        //--------- بازی شروع شد
                        My_Day_Match M = new My_Day_Match();
                        M.matchday_id = mymatch._id;
                        M.MyTeam = myteam;
                        M.Revenge = RES["Revenge"].AsBool;
                        M.set.Clear();


                        // An existing record keeps its MyTeam and sets and only takes the new
                        // Revenge flag; otherwise the new record is appended.
                        bool find = false;
                        for (int i = 0; i < MainMenuCtrl.Ins.user.My_DayMatch.Count; i++)
                        {
                            if (MainMenuCtrl.Ins.user.My_DayMatch[i].matchday_id == M.matchday_id)
                            {
                                MainMenuCtrl.Ins.user.My_DayMatch[i].Revenge = M.Revenge;
                                find = true;
                            }
                        }
                        if (!find)
                        {
                            MainMenuCtrl.Ins.user.My_DayMatch.Add(M);
                        }
                        // Resets the game handler for a fresh day match: blank team names, fan
                        // values of -1, and the day-match id kept in CurTorID.
                        Game_handlr.Ins.PlayedMatch = new Match();
                        Game_handlr.Ins.PlayedMatch.home = string.Empty;
                        Game_handlr.Ins.PlayedMatch.away = string.Empty;

                        Game_handlr.Ins.homefan = -1;
                        Game_handlr.Ins.Awayfan = -1;

                        Game_handlr.Ins.CurTorID = mymatch._id;

                        MainMenuCtrl.Ins.user.teamdata.SyncWitchArange(MainMenuCtrl.Ins.user.arange);
                        // The last argument tells Pre_Match whether the user plays the home side.
                        if (myteam == "H")
                        {
                            MainMenuCtrl.Ins.Pre_Match.Init(H, A, MatchType.daymatch, true);
                        }
                        else
                        {
                            MainMenuCtrl.Ins.Pre_Match.Init(H, A, MatchType.daymatch, false);
                        }
                        

                        gameObject.SetActive(false);
                        WindowsCtrl.Ins.SubMenu_NationalLeuge.MyTab.gameObject.SetActive(false);
                        // The cost is taken off locally only after the server accepted the start,
                        // e.g. a PlayCost of 30 adds -30.
                        MainMenuCtrl.Ins.AddTimingCoin(mymatch.PlayCost * -1);
                        
						gameObject.SetActive(false);
						Day_Match_Sel_Team.gameObject.SetActive(false);
                    }
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("GetTORData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                }
            });
        }
	}
    //بعد از بازی ارسال به سرور
    public void SetResult(string tor_id, Match m, List<string> Pname ,bool ForLeave)
    {
        BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.Home, null);
        MatchResult Res = m.MatchResultState();
        
        WindowsCtrl.Ins.loading.StartLoading();
        RestSharp.JsonObject para = new RestSharp.JsonObject();
        
        para.Add("profileid", MainMenuCtrl.Ins.user.id);
        para.Add("daymatchid", tor_id);
        // setWin and setLos are from the player's side, e.g. a home-away score of 1-3 with the
        // player away sends setWin 3 and setLos 1.
        if (Game_handlr.Ins.PlayerTeam == Game_handlr.Ins.HomeTeam)
        {
            para.Add("setWin", Res.HomeSetWins);
            para.Add("setLos", Res.AwaySetWins);
        }
        else
        {
            para.Add("setWin", Res.AwaySetWins);
            para.Add("setLos", Res.HomeSetWins);
        }
        
        para.Add("set", m.ToJsonSets());

        m.ToJson();
        
        BacktoryCloudcode.RunInBackground<string>("SetDayMatchResult", para, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {

                JSONNode RES = JSONNode.Parse(backtoryResponse.Body);
                // The reply carries userAward, myTeam and revenge; the award is credited to coins
                // as is.
                int userAward = RES["userAward"].AsInt;
                MainMenuCtrl.Ins.AddTimingCoin(userAward);
                WindowsCtrl.Ins.SideWin.gameObject.SetActive(true);
                
               
               
                
                    gameObject.SetActive(true);
                    Day_Match_List.gameObject.SetActive(true);
                    My_Day_Match M = new My_Day_Match();
                    M.matchday_id = tor_id;
                    M.MyTeam = RES["myTeam"].Value;
                    M.Revenge = RES["revenge"].AsBool;
                    M.set = m.sets;

                    // An existing record gets the played sets and the new Revenge flag but keeps
                    // its MyTeam; a missing one is added with the side the server reports.
                    bool find = false;
                    for (int i = 0; i < MainMenuCtrl.Ins.user.My_DayMatch.Count; i++)
                    {
                        if (MainMenuCtrl.Ins.user.My_DayMatch[i].matchday_id == M.matchday_id)
                        {
                            MainMenuCtrl.Ins.user.My_DayMatch[i].set = M.set;
                            MainMenuCtrl.Ins.user.My_DayMatch[i].Revenge = M.Revenge;
                            find = true;
                        }
                    }
                    if (!find)
                    {
                        MainMenuCtrl.Ins.user.My_DayMatch.Add(M);
                    }

                // Redraws so the row shows its new result or revenge state.
                DrawList();
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("GetTORData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                
            }
        });
       
    }

    public GameObject ObjDraw;
    public Transform Root;
    public List<string> VedioOfferList = new List<string>();
    public bool isInList(string id)
    {
        // Linear scan of every saved id by exact string match.
        bool res = false;
        for (int i = 0; i < VedioOfferList.Count; i++)
        {
            if (VedioOfferList[i] == id)
                res = true;
        }
        return res;
    }
    public void SaveList()
    {
        JsonArray list = new JsonArray();
        for (int i = 0; i < VedioOfferList.Count; i++)
        {
             list.Add(VedioOfferList[i]);
        }
        // Stored as a JSON array string under "VideoOfferList", the key that GetvedioList reads.
        PlayerPrefs.SetString("VideoOfferList", list.ToString());
    }
    public void GetvedioList()
    {
        
        // "null" is the fallback when the key was never saved; in that case the in-memory list is
        // left as it is.
        string Json = PlayerPrefs.GetString("VideoOfferList", "null");
        if (Json != "null")
        {
            VedioOfferList.Clear();
            JSONNode list = JSONNode.Parse(Json);
            for (int i = 0; i < list.Count; i++)
            {
                VedioOfferList.Add(list[i].Value);
            }
        } 
    }
    public void DrawList()
    {
        // Destroy only takes effect at the end of the frame, so childCount stays constant and
        // index i still walks every old row.
        for (int i = 0; i < Root.childCount; i++)
        {
            Destroy(Root.GetChild(i).gameObject);
        }

        Day_Match_List.gameObject.SetActive(true);
        for (int i = 0; i < All_DAY_Match.Count; i++)
        {

            GameObject DrawOBJ = Instantiate(ObjDraw, Root.position, Root.rotation);
            DrawOBJ.transform.SetParent(Root);
            // SetParent keeps the world transform by default, so scale is reset to 1 afterwards to
            // match the layout.
            DrawOBJ.transform.localScale = new Vector3(1, 1, 1);
            DrawOBJ.GetComponent<DayMatchObj>().Draw(All_DAY_Match[i]);

        }

        // The no-match message shows only when the list is empty.
        NoMatchMsg.gameObject.SetActive(All_DAY_Match.Count > 0 ? false : true);
       
    }
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
       
        // Countdown label showing 86400 seconds in a day minus the server's Now_second, e.g. 82800
        // leaves 3600 for IntToShortTime to format.
        Time.text = WindowsCtrl.Ins.IntToShortTime(86400 - MainMenuCtrl.Ins.server.Now_second);
    }

    
    //-------مسابقات تک بازی
    [Serializable]
    public class Day_Match
    {
        public string _id { get; set; }
        public string HomeID { get; set; }
        public string AwayID { get; set; }
        public int PlayCost { get; set; }
        public int Type { get; set; } // روزانه یا هفته ای اضافه اشه به تیم من نمایش داده می شود
        public float HomeRatio { get; set; }
        public float AwayRatio { get; set; }
        public String PlayTime { get; set; }

        /// <summary>
        /// Fills every field from one element of the GetDayMatch reply; HomeRatio and AwayRatio
        /// come from the HomeAward and AwayAward keys through AsInt.
        /// </summary>
        public void Init(JSONNode J)
        {

            _id = J["_id"].Value;
            HomeID = J["HomeID"].Value;
            AwayID = J["AwayID"].Value;
            Type = J["Type"].AsInt;
            PlayCost = J["PlayCost"].AsInt;
            HomeRatio = J["HomeAward"].AsInt;//ضریب  برد 
            AwayRatio = J["AwayAward"].AsInt;
            PlayTime = J["PlayTime"].Value;
        }

    }
}
