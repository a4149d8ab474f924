/*
 * Restores a match that was left unfinished so the player can either resume or concede it.
 * CheckLastGame reads the saved state from PlayerPrefs and shows the set scores. A second later,
 * findTeam fetches the away team, its line-up and fan count from the server and fills in names and
 * logos. Contenu hands both teams and the saved match to the pre-match screen, while LossMe
 * rebuilds the match as a forfeit and reports it. Both buttons rely on the fields that
 * CheckLastGame and findTeam set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Backtory.Core.Public;
using RestSharp;
using SimpleJSON;
using System.Text;

public class Win_NotCompletMatch : MonoBehaviour
{
    public Text resH;
    public Text resA;
    public Text detales;

    public Text HomeName;
    public Text AwayName;
    public Image HomeLogo;
    public Image AwayLogo;


    /// <summary>
    /// Away team's fan count from the server, passed to the game handler as the away fans.
    /// </summary>
    int fan;
    public teamdata T = new teamdata();
    public arange arng = new arange();
    Match mymatch;
    MatchType Typ;
    string CurTorID;

    TeamName tn;

    public void Show(MatchType t, Match m)
    {
    }

    public void CheckLastGame()
    {
        // "NULL" is the default for a missing key and means there is no unfinished match to
        // restore.
        string lastGame = PlayerPrefs.GetString("LastGameState", "NULL");
        if (lastGame != "NULL")
        {
           JSONNode js = JSONNode.Parse(lastGame);
            mymatch=new Match();
            mymatch.FromJson(js["PlayedMatch"]);
            // Enum.Parse throws if the saved text is not a member name, so a saved state must
            // carry valid MatchType and TeamName values.
            Typ = (MatchType)Enum.Parse(typeof(MatchType), js["MatchType"].Value);
            tn = (TeamName)Enum.Parse(typeof(TeamName), js["LastScoredTeam"].Value);
            CurTorID = js["CurTorID"].Value;
            // The server fetch is delayed by one second through Unity's Invoke, which calls
            // findTeam by name.
            this.Invoke("findTeam", 1);


            resA.text = mymatch.MatchResultState(MainMenuCtrl.Ins.server.matchpoint).AwaySetWins.ToString();
            resH.text = mymatch.MatchResultState(MainMenuCtrl.Ins.server.matchpoint).HomeSetWins.ToString();
           

            detales.text = "SET\n";
            // Sets are listed newest first: saved sets 25-20 then 18-25 produce the text SET, then
            // 18-25, then 25-20, one per line.
            for (int i = mymatch.sets.Count-1 ; i >=0 ; i--)
            {
                detales.text += mymatch.sets[i].homeScore.ToString() + "-" + mymatch.sets[i].awayScore.ToString() + "\n";
            }
            // Team names and logos stay hidden until findTeam has the away team's data.
            HomeName.gameObject.SetActive(false);
            AwayName.gameObject.SetActive(false);
            HomeLogo.gameObject.SetActive(false);
            AwayLogo.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("NoMatch");
        }
    }

    void findTeam()
    {
        base.gameObject.SetActive(true);
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject p = new JsonObject();
            p.Add("id",mymatch.away);
        BacktoryCloudcode.RunInBackground<string>("getteamforplay",p,
         delegate(IBacktoryResponse<string> backtoryResponse)
         {
             WindowsCtrl.Ins.loading.End();
             if (backtoryResponse.Successful)
             {
                 JSONNode json = JSONNode.Parse(backtoryResponse.Body);
                 // Players arrive as a separate array and are appended to T's player list after
                 // its team data is read.
                 T.init_with_json(json["teamdata"]);
                 for (int i = 0; i < json["players"].Count; i++)
                 {
                     player pl = new player();
                     pl.init_with_json(json["players"][i]);
                     T.players.Add(pl);
                 }
                    arng.init_with_json(json["arange"]);
                    fan=json["fan"].AsInt;
                    HomeName.gameObject.SetActive(true);
                    AwayName.gameObject.SetActive(true);
                    HomeLogo.gameObject.SetActive(true);
                    AwayLogo.gameObject.SetActive(true);
                    HomeName.text=MainMenuCtrl.Ins.user.teamdata.teamname;
                    HomeLogo.sprite=ResourceCtrl.Ins.GetLogo(MainMenuCtrl.Ins.user.teamdata.logoid.ToString());
                    AwayName.text=T.teamname;              
                    AwayLogo.sprite=ResourceCtrl.Ins.GetLogo(T.logoid.ToString());
             }
             else
             {
                 WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning,this.gameObject, true);
                 
             }

         });
        

    }

    public void Contenu()
    {
        this.gameObject.SetActive(false);
        // Only an ok result starts the match. Retired players, stamina and libero position each
        // get their own warning, and any other result shows nothing.
        checkarange_res s = MainMenuCtrl.Ins.user.Checkarange();
        if (s == checkarange_res.ok)
        {
            // Both teams are synced with their own arrangements before the pre-match screen
            // receives them.
            T.SyncWitchArange(arng);
            MainMenuCtrl.Ins.user.teamdata.SyncWitchArange(MainMenuCtrl.Ins.user.arange);
            Game_handlr.Ins.homefan = MainMenuCtrl.Ins.user.fan;
            Game_handlr.Ins.Awayfan = fan;
            Game_handlr.Ins.PlayedMatch.Clone(mymatch);
            Game_handlr.Ins.CurTorID = CurTorID;
            MainMenuCtrl.Ins.Pre_Match.Init(MainMenuCtrl.Ins.user.teamdata, T, Typ,true);
        }
        else
        {
            if (s == checkarange_res.retiredplayer)
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_retiredplayer"), MsgBoxType.warning, this.gameObject, true);

            }
            else
                if (s == checkarange_res.stamina)
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_stamina"), MsgBoxType.warning, this.gameObject, true);

                }
                else
                    if (s == checkarange_res.libropos)
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_libropos"), MsgBoxType.warning, this.gameObject, true);

                    }
        
        }
    }

    public void LossMe()
    {
        this.gameObject.SetActive(false);

        // The forfeit is built on a copy of the saved match whose sets are replaced with three
        // newly built sets, indexed 0 to 2.
        Match saveM=new Match();
        saveM.Clone(mymatch);
        saveM.sets.Clear();
        saveM.sets.Add(new Set(0,0,Game_handlr.Ins.MaxPoint));
        saveM.sets.Add(new Set(1,0,Game_handlr.Ins.MaxPoint));
        saveM.sets.Add(new Set(2,0,Game_handlr.Ins.MaxPoint));
        Game_handlr.Ins.CurTorID = CurTorID;
        Game_handlr.Ins.PlayedMatch = new Match();

        List<string> MyRanger=new List<string>();
                    MyRanger.Add(MainMenuCtrl.Ins.user.arange.s);
                    MyRanger.Add(MainMenuCtrl.Ins.user.arange.lh);
                    MyRanger.Add(MainMenuCtrl.Ins.user.arange.rh);
                    MyRanger.Add(MainMenuCtrl.Ins.user.arange.ch);
                    MyRanger.Add(MainMenuCtrl.Ins.user.arange.oh);
                    MyRanger.Add(MainMenuCtrl.Ins.user.arange.l);

        // Training matches are not reported; their saved state is simply deleted here. Other match
        // types go through BackMatch with the forfeit copy.
        if (Typ != MatchType.training)
        {
            WindowsCtrl.Ins.BackMatch(saveM, Typ, MyRanger, true);
            WindowsCtrl.Ins.loading.StartLoading();
        }
        else
        {
            PlayerPrefs.DeleteKey("LastGameState");
        }
        if (Typ == MatchType.Franly)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("LeaveFromNotComplete_Match");
        }
       

    }

    
}
