/*
 * Shows one tournament as a row in a list and handles its two buttons. draw stores the tournament
 * and fills in the name, a "joined/capacity" count and the join value, which is looked up in the
 * server's per-reward-type table. The info button asks cloud code for data on the joined users and
 * passes the parsed team data to the tournament info window. The join button compares the user's
 * gems with the same join value. It then either hands off to Tournament_Ctrl.join_tornoment or
 * asks whether to open the gem shop, and MsgCallback handles that answer.
 */
using UnityEngine;
using UnityEngine.UI;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;
using System.Collections.Generic;

public class TournamentListObj : MonoBehaviour
{

    public Text name;
    public Text capacity;
    public Text coin;
    /// <summary>
    /// draw replaces this instance, and onInfClick and onJoinClick both read it, so draw must run
    /// before either button is used.
    /// </summary>
    tornoment tournament = new tornoment();

    // Use this for initialization
    void Start()
    {

    }

    public void draw(tornoment t)
    {
        tournament = t;
        name.text = t.name;
        // For example, 3 joined users and a capacity of 8 show "3/8".
        capacity.text = t.joineduserid.Count.ToString() + "/" + (t.capcity).ToString();
        // rewardtype indexes the server's tornomentdata table; onJoinClick compares the user's
        // gems with this same join value.
        coin.text = MainMenuCtrl.Ins.server.tornomentdata[t.rewardtype].join.ToString();

    }

    public void onInfClick()
    {
        WindowsCtrl.Ins.ButtonSound.PlaySound1();
        get_user_profile();
    }

    public void get_user_profile()
    {
        WindowsCtrl.Ins.loading.StartLoading();
        // The ids of the joined users go to the server as a JSON array under the key "ids".
        RestSharp.JsonArray arr = new RestSharp.JsonArray();
        for (int i = 0; i < tournament.joineduserid.Count; i++)
        {
            arr.Add(tournament.joineduserid[i]);
        }
        RestSharp.JsonObject param = new RestSharp.JsonObject();
        param.Add("ids", arr);
        BacktoryCloudcode.RunInBackground<string>("get_tornoment_user_data", param, (backtoryResponse) =>
        {
            // The loading indicator is ended before the success check, so it closes on both
            // success and failure.
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                List<TornomentTeamData> Players = new List<TornomentTeamData>();
                // The body is read as a JSON array with one team entry per joined user, kept in
                // reply order.
                JSONNode output = JSON.Parse(backtoryResponse.Body);
                for (int i = 0; i < output.Count; i++)
                {
                    TornomentTeamData tem = new TornomentTeamData();
                    tem.InitJson(output[i]);
                    Players.Add(tem);
                }
                WindowsCtrl.Ins.tournomentinf.draw(tournament, Players, true);
            }
            else
            {
                // The empty key matches no case in MsgCallback, so closing this warning does
                // nothing further.
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

    public void MsgCallback(MsgResult Res)
    {
        // This reacts only to a confirmed answer to the "neddeGEM" question raised by onJoinClick.
        if (Res.Result == true)
        {
            if (Res.Key == "neddeGEM")
                WindowsCtrl.Ins.GoShopGem();
        }
    }
    public void onJoinClick()
    {
        // The check is greater-or-equal, so 5 gems against a join value of 5 passes. The server
        // can still answer "gemneeded", which Tournament_Ctrl handles.
        if (MainMenuCtrl.Ins.user.gem >= MainMenuCtrl.Ins.server.tornomentdata[tournament.rewardtype].join)
        {
            WindowsCtrl.Ins.ButtonSound.PlaySound1();
            Tournament_Ctrl.Ins.join_tornoment(tournament.id, tournament.rewardtype);
        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
