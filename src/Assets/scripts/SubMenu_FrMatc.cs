/*
 * Runs the friendly-match menu. Init shows the squad's average rating and the fan and coin reward
 * ranges from the server's friendly reward values. Click checks the user's arrangement and either
 * warns or calls findTeam, which asks the Backtory cloud-code function find_friendly_opp_team for
 * an opponent at the user's level. On success the callback fills T, arng, id and Pro from the
 * response and then calls StartMatch, which reads those fields to set up Game_handlr's match and
 * open the pre-match screen, so StartMatch depends on findTeam having filled them.
 */
using RestSharp;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Backtory.Core.Public;
using System.Collections.Generic;

public class SubMenu_FrMatc : MonoBehaviour
{

    public Text RateText;
    public Text win_fanmin;
    public Text win_fanmax;

    public Text win_coinmin;
    public Text win_coinmax;

    public Text loss_fanmin;
    public Text loss_fanmax;

    public string userid, id;
    public teamdata T = new teamdata();
    public arange arng = new arange();
    private Game_Profile Pro = new Game_Profile();
    public void Init()
    {
        int Rate = 0;
        for (int NN = 0; NN < MainMenuCtrl.Ins.user.teamdata.players.Count; NN++)
        {
            Rate += MainMenuCtrl.Ins.user.teamdata.players[NN].Rate;
        }

        // Integer division truncates: rates 70 and 71 sum to 141 and show 70.
        RateText.text = (Rate / MainMenuCtrl.Ins.user.teamdata.players.Count).ToString();

        // The first win label gets a three-set-win, two-set-loss fan total and the second three
        // set wins alone; with setwin 10 and setloss 4 they show 38 and 30.
        win_fanmin.text = ((MainMenuCtrl.Ins.server.rewardvalue_frendly.fan.setwin * 3) + (MainMenuCtrl.Ins.server.rewardvalue_frendly.fan.setloss * 2)).ToString();
        win_fanmax.text = (MainMenuCtrl.Ins.server.rewardvalue_frendly.fan.setwin * 3).ToString();

        // Loss fans mirror this: two set wins plus three set losses, then three set losses alone;
        // with the same values they show 32 and 12.
        loss_fanmin.text = ((MainMenuCtrl.Ins.server.rewardvalue_frendly.fan.setwin * 2) + (MainMenuCtrl.Ins.server.rewardvalue_frendly.fan.setloss * 3)).ToString();
        loss_fanmax.text = (MainMenuCtrl.Ins.server.rewardvalue_frendly.fan.setloss * 3).ToString();

        // Level 1 maps to index 0, and levels past the list use its last entry: with five coin
        // values, level 9 reads index 4.
        int levelIndex = Mathf.Clamp(MainMenuCtrl.Ins.user.level - 1, 0, MainMenuCtrl.Ins.server.rewardvalue_frendly.Coin.Count - 1);
        win_coinmax.text = MainMenuCtrl.Ins.server.rewardvalue_frendly.Coin[levelIndex].ToString();
        // The lower coin figure is 30% of the upper, rounded: 250 shows 75.
        win_coinmin.text = Mathf.RoundToInt(MainMenuCtrl.Ins.server.rewardvalue_frendly.Coin[levelIndex] * 0.3f).ToString();
    }
    public void Click()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("RequestFrendlyMatch");

        // A check result other than the four handled here does nothing.
        checkarange_res check = MainMenuCtrl.Ins.user.Checkarange();
        if (check == checkarange_res.ok)
            findTeam();
        else if (check == checkarange_res.retiredplayer)
            WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_retiredplayer"), MsgBoxType.warning, this.gameObject, true);
        else if (check == checkarange_res.stamina)
            WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_stamina"), MsgBoxType.warning, this.gameObject, true);
        else if (check == checkarange_res.libropos)
            WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_libropos"), MsgBoxType.warning, this.gameObject, true);

    }

    public void findTeam()
    {
        // The search window opens before the request and the callback hides it first, whatever the
        // outcome.
        WindowsCtrl.Ins.findoppwin.Show();
        JsonObject data = new JsonObject();
        data.Add("level", MainMenuCtrl.Ins.user.level);

        BacktoryCloudcode.RunInBackground<string>("find_friendly_opp_team", data, backtoryResponse =>
        {
            WindowsCtrl.Ins.findoppwin.Hide();
            if (backtoryResponse.Successful)
            {
                // The body no_opp means the server found no opponent; any other successful body is
                // parsed as JSON.
                if (backtoryResponse.Body == "no_opp")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_frmatch_noplayer"), MsgBoxType.info, this.gameObject, true);
                }
                else
                {
                  
                    // A fresh teamdata keeps players from an earlier search from piling up, since
                    // players are appended below.
                    T = new teamdata();
                    JSONNode jsonresponse = JSONNode.Parse(backtoryResponse.Body);
                    T.init_with_json(jsonresponse["teamdata"]);
                    for (int NN = 0; NN < jsonresponse["players"].Count; NN++)
                    {
                        player PP = new player();
                        PP.init_with_json(jsonresponse["players"][NN]);
                        T.players.Add(PP);
                    }
                    
                    arng.init_with_json(jsonresponse["arange"]);
                    int Level = jsonresponse["level"].AsInt;
                    int dayofstart = jsonresponse["dayofstart"].AsInt;
                    userid = jsonresponse["userid"].Value;
                    string username = jsonresponse["username"].Value;
                    // id becomes the away side in StartMatch.
                    id = jsonresponse["id"].Value;
                    Pro = new Game_Profile();
                    // The profile is read from the whole response; its Fans value becomes the away
                    // fan count.
                    Pro.init_with_json(jsonresponse);

                    StartMatch();
                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, true);
            }
        });
    }
    public void StartMatch()
    {
        string EventName = "StartMatch";
        Dictionary<string, object> EventData = new Dictionary<string, object>();
        EventData.Add("friendly", true);
        UnityEngine.Analytics.Analytics.CustomEvent(EventName, EventData);
        Game_handlr.Ins.PlayedMatch = new Match();
        Game_handlr.Ins.PlayedMatch.home = MainMenuCtrl.Ins.user.id;
        Game_handlr.Ins.PlayedMatch.away = id ;
        Game_handlr.Ins.homefan = MainMenuCtrl.Ins.user.fan;
        Game_handlr.Ins.Awayfan = Pro.Fans;
        // Both teams are synced with their arrangements before the pre-match screen receives them.
        T.SyncWitchArange(arng);
        MainMenuCtrl.Ins.user.teamdata.SyncWitchArange(MainMenuCtrl.Ins.user.arange);

        Game_handlr.Ins.CurTorID = "-1";
        MainMenuCtrl.Ins.Pre_Match.Init(MainMenuCtrl.Ins.user.teamdata, T, MatchType.Franly, true);
        this.gameObject.SetActive(false);
    }

    public void GoClube(){
        // Both navigation methods open a window and register frendly as the back position.
        WindowsCtrl.Ins.Go_MyClubWine();	
		BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.frendly, null);
	}
	
	public void GoArange(){
		WindowsCtrl.Ins.Go_Arange();
		BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.frendly, null);
	}

    // Update is called once per frame
    void Update()
    {

    }
}
