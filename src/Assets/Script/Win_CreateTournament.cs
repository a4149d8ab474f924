/*
 * Lets the player pick one of four tournament types, shows that type's rewards and entry cost, and
 * asks the "create_tornoment" cloud code to create a tournament. The selected type index is shared
 * by inctype, dectype, SetReward and create, and it indexes MainMenuCtrl.Ins.server.tornomentdata,
 * which must hold at least four entries. create checks the name and the player's gems locally
 * first. On success it updates the local tournament lists, gem count and achievements, then closes
 * the tournament windows. A "neddeGEM" question box answered yes leads to the gem shop through
 * MsgCallback.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Backtory.Core.Public;
using System.Collections.Generic;
using RestSharp;
using Backtory.Core;
using UnityEngine.UI;
using SimpleJSON;

public class Win_CreateTournament : MonoBehaviour {

    public InputField nametext;

    public Text firstreward;
    public Text secondreward;
    public Text tournamentvalue;

    /// <summary>
    /// Kept in 0..3 by inctype and dectype; SHOW resets it to 0.
    /// </summary>
    int current_type = 0;

    int starttime_hour = 0;

	

    /// <summary>
    /// Stops at 3 instead of wrapping, so pressing at 3 leaves both the type and the labels
    /// unchanged.
    /// </summary>
    public void inctype()
    {
        if (current_type != 3)
        {
            current_type++;
            SetReward(current_type);
        }
    }
    public void dectype()
    {
        if (current_type != 0)
        {
            current_type--;
            SetReward(current_type);
        }
    }
    /// <summary>
    /// Only a confirmed box with key "neddeGEM" does anything. Both the local gem check and a
    /// "gemneeded" reply from the server raise that box.
    /// </summary>
    public void MsgCallback(MsgResult Res) {
        if (Res.Result)
        {
            if (Res.Key == "neddeGEM")
            {
                WindowsCtrl.Ins.GoShopGem();
            }
        }
    }
    public void create() {
        if (string.IsNullOrEmpty(nametext.text))
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_tournament_name_empty"), MsgBoxType.warning, gameObject, true);
        }
        else if (MainMenuCtrl.Ins.user.gem < MainMenuCtrl.Ins.server.tornomentdata[current_type].join)
        {
            // The local check compares the gem count with the join cost of the selected type, e.g.
            // 30 gems against a join of 50 stops here before any request is sent.
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, gameObject, true);
        }
        else
        {
            WindowsCtrl.Ins.loading.StartLoading();
            JsonObject pram = new JsonObject();
            pram.Add("id", MainMenuCtrl.Ins.user.id);
            pram.Add("tornomenttype", current_type);
            pram.Add("name", nametext.text);
            // Length 86400 and capacity 8 are fixed for every created tournament; only the type
            // and the name come from the window.
            pram.Add("len", 86400);
            pram.Add("capcity", 8);

            BacktoryCloudcode.RunInBackground<string>("create_tornoment", pram, backtoryResponse =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    // A successful reply can carry a plain status word instead of JSON, so these
                    // words are checked before the body is parsed.
                    if (backtoryResponse.Body == "gemneeded")
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, gameObject, true);
                    }
                    else if (backtoryResponse.Body == "ManyOpenTor")
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_ManyOpenTor"), MsgBoxType.warning, gameObject, true);
                    }
                    else
                    {
                       
                        List<Send_Achievement> Arch = new List<Send_Achievement>();
                        Arch.Add(new Send_Achievement(Achievementvar.tor_create, 1));
                        MainMenuCtrl.Ins.applay_achievement(Arch);
                        string name = "CreateTournament";
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add("type", current_type);
                        Analytics.CustomEvent(name, dict);
                        // The creator is added to the local team list with a copy of their own
                        // team data, so the local tournament data includes them without a reload.
                        TornomentTeamData data = new TornomentTeamData();
                        data.id = MainMenuCtrl.Ins.user.id;
                        data.userid = MainMenuCtrl.Ins.user.userid;
                        data.username = MainMenuCtrl.Ins.user.username;
                        data.team.Clone(MainMenuCtrl.Ins.user.teamdata);
                        Tournament_Ctrl.Ins.tornoment_center.Tornoment_Team_Data.Add(data);

                        // The reply holds the new tournament under "newtor" and a gem value under
                        // "gem", which is passed to ChangeGem.
                        JSONNode json = JSON.Parse(backtoryResponse.Body);
                        tornoment newtor = new tornoment();
                        newtor.init_with_json(json["newtor"]);
                        Tournament_Ctrl.Ins.tornoment_center.All_Tornoment.Add(newtor);
                        MainMenuCtrl.Ins.ChangeGem(json["gem"].AsInt);

                        // Closes the tournament submenu, this window and the list window before
                        // showing the success message.
                        WindowsCtrl.Ins.subtournament.show(false);
                        gameObject.SetActive(false);
                        WindowsCtrl.Ins.winlisttournament.gameObject.SetActive(false);
                        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_torunoment_created"), MsgBoxType.warning, gameObject, true);
                    }

                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                }
            });
        }
    }

    /// <summary>
    /// Fills the labels from tornomentdata[id]: st1 and st2 as the first and second rewards, and
    /// join as the entry cost.
    /// </summary>
    public void SetReward(int id) 
    {
        firstreward.text = MainMenuCtrl.Ins.server.tornomentdata[id].st1.ToString();
        secondreward.text = MainMenuCtrl.Ins.server.tornomentdata[id].st2.ToString();
        tournamentvalue.text = MainMenuCtrl.Ins.server.tornomentdata[id].join.ToString();
    }
    public void SHOW() 
    {
        current_type = 0;
        SetReward(current_type);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Releasing the A key runs create with the same checks as the button.
    /// </summary>
    void Update() {
        if (Input.GetKeyUp(KeyCode.A))
        {
            create();
        }
    }
}
