/*
 * A singleton controller for the tournament cloud-code calls, which keeps the local
 * TornomentCenter in step with the server. GetData fetches the user's tournaments and opens the
 * tournament window. set_tornoment_result syncs player statuses and sends a played or abandoned
 * match; on success it applies achievements, analytics, the match view refresh and the fan and day
 * changes. join_tornoment registers the user and adds the returned tournament and team data. Every
 * call shows the loading indicator and ends it in its callback. Failed calls show warnings keyed
 * so that MsgCallback can retry them, using the Last_ fields saved before the result was sent.
 */
using UnityEngine;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Tournament_Ctrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other scripts call through this field, so it is valid only after this
    /// component has awoken.
    /// </summary>
    public static Tournament_Ctrl Ins;
    public TornomentCenter tornoment_center;
    /// <summary>
    /// Last_m, Last_tor_id, LastPname and LastForLeave hold the arguments of the latest
    /// set_tornoment_result, so MsgCallback can resend it.
    /// </summary>
    Match Last_m;
    string Last_tor_id;
    List<string> LastPname = new List<string>();
    bool LastForLeave;

    // Use this for initialization
    void Awake()
    {
        Ins = this;
    }

    public void GetData()
    {
        WindowsCtrl.Ins.loading.StartLoading();
        RestSharp.JsonObject param = new RestSharp.JsonObject();
        param.Add("id", MainMenuCtrl.Ins.user.id);
        BacktoryCloudcode.RunInBackground<string>("user_tournament", param, (backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                JSONNode output = JSON.Parse(backtoryResponse.Body);
                Ins.tornoment_center.Init(output);
                WindowsCtrl.Ins.subtournament.show(true);
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("GetTORData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

    public void MsgCallback(MsgResult R)
    {
        // The two retry keys run whatever R.Result holds; only the "neddeGEM" question checks for
        // a confirmed answer.
        if (R.Key == "set_tornoment_result")
        {
            set_tornoment_result(Last_tor_id, Last_m, LastPname, LastForLeave);
        }
        else if (R.Key == "GetTORData")
        {
            GetData();
        }
        else if (R.Result == true)
        {
            if (R.Key == "neddeGEM")
                WindowsCtrl.Ins.GoShopGem();
        }
    }

    public void set_tornoment_result(string tor_id, Match m, List<string> Pname, bool ForLeave)
    {

        // The match window and the home back position are set before the request, so they change
        // even if the send fails.
        WindowsCtrl.Ins.subMenutornumnetmatch.gameObject.SetActive(true);
        BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.Home,null);
        LastForLeave = ForLeave;
        MatchResult mr = m.MatchResultState();
        // Statuses are synced locally from the set score first, so the playerStatus array built
        // next carries the updated values.
        MainMenuCtrl.Ins.user.teamdata.SyncNewStatus(mr.HomeSetWins, mr.AwaySetWins, Pname);
        RestSharp.JsonArray playerStatus = new RestSharp.JsonArray();
        // One node with id and status is built for every player in the user's team, not only for
        // those in Pname.
        for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++)
        {
            RestSharp.JsonObject node = new RestSharp.JsonObject();
            node.Add("id", MainMenuCtrl.Ins.user.teamdata.players[i].id);
            node.Add("status", MainMenuCtrl.Ins.user.teamdata.players[i].status);
            playerStatus.Add(node);
        }
        // These are saved before the request so a failure can be retried. Last_m is a new Match
        // filled by Clone from m, not a reference to m.
        LastPname = Pname;
        Last_m = new Match();
        Last_m.Clone(m);
        Last_tor_id = tor_id;
        WindowsCtrl.Ins.loading.StartLoading();
        RestSharp.JsonObject param = new RestSharp.JsonObject();
        param.Add("id", tor_id);
        param.Add("idprofile", MainMenuCtrl.Ins.user.id);
        param.Add("match", m.ToJson());
        RestSharp.JsonArray playedPlayers = new RestSharp.JsonArray();
        for (int i = 0; i < Pname.Count; i++)
        {
            playedPlayers.Add(Pname[i]);
        }
        param.Add("playedplayer", playedPlayers);
        param.Add("playerStatus", playerStatus);
        MatchResult resultstate = m.MatchResultState();
        param.Add("setWIN", resultstate.HomeSetWins);
        param.Add("setLoss", resultstate.AwaySetWins);
        BacktoryCloudcode.RunInBackground<string>("set_tornoment_result_V2", param, (backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {

                // A leave skips achievements. Otherwise the match counter always rises by 1 and
                // the win counter rises only when home sets exceed away sets. For example, 3-1
                // adds both, while 1-3 adds only the match.
                if (ForLeave == false)
                {
                    List<Send_Achievement> achievementsur = new List<Send_Achievement>();
                    achievementsur.Add(new Send_Achievement(Achievementvar.match, 1));
                    if (resultstate.HomeSetWins > resultstate.AwaySetWins)
                    {
                        achievementsur.Add(new Send_Achievement(Achievementvar.win, 1));
                    }
                    MainMenuCtrl.Ins.applay_achievement(achievementsur);
                }
                //==================== Analytics
                Analytics.CustomEvent("StartMatch", new Dictionary<string, object>
                {
                    { "tornoment", true}
                });
                // The local tournament is updated with m before the match window is redrawn from
                // it.
                tornoment_center.UpdateMatch(tor_id, m);
                WindowsCtrl.Ins.subMenutornumnetmatch.refresh(tornoment_center.GetTor(tor_id));
                JSONNode output = JSON.Parse(backtoryResponse.Body);
                int day = output["dayofstart"].AsInt;
                // The fan change is the server's fan total minus the local one, parsed as a long
                // and cast to int. For example, a server value of 1250 and a local value of 1200
                // pass 50 to AddTimingFans.
                int fan = (int)(long.Parse(output["fan"].Value) - MainMenuCtrl.Ins.user.fan);

                MainMenuCtrl.Ins.AddTimingFans(fan);
                MainMenuCtrl.Ins.AddTimingDay(day);

                // The saved game state key is removed only after a successful send, so a failed
                // send keeps it.
                PlayerPrefs.DeleteKey("LastGameState");
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("set_tornoment_result", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

    public void join_tornoment(string TorID, int rewardtype)
    {
        RestSharp.JsonObject param = new RestSharp.JsonObject();

        param.Add("id", TorID);
        param.Add("profileid", MainMenuCtrl.Ins.user.id);
        param.Add("tornomenttype", rewardtype);
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryCloudcode.RunInBackground<string>("join_tornoment", param, (backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                // The body is compared as plain text to "full" and "gemneeded" first; any other
                // successful body is parsed as JSON with "newtor", "teamdata" and "gem".
                if (backtoryResponse.Body == "full")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_tornument_full"), MsgBoxType.info, this.gameObject);
                }
                else if (backtoryResponse.Body == "gemneeded")
                {
                    // This uses the same "neddeGEM" key as the list row, and this class's
                    // MsgCallback answers it by opening the gem shop.
                    WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject);
                }
                else
                {
                    List<Send_Achievement> achievementsur = new List<Send_Achievement>();
                    achievementsur.Add(new Send_Achievement(Achievementvar.tor_join, 1));
                    MainMenuCtrl.Ins.applay_achievement(achievementsur);
                    //================================= Analytics
                    Analytics.CustomEvent("JoinTornoment", new Dictionary<string, object>
                {
                    { "type",rewardtype}
                });
                    JSONNode output = JSON.Parse(backtoryResponse.Body);
                    tornoment newtor = new tornoment();
                    newtor.init_with_json(output["newtor"]);
                    // The new tournament is appended to All_Tornoment as returned.
                    Ins.tornoment_center.All_Tornoment.Add(newtor);

                    List<TornomentTeamData> AllPlayers = new List<TornomentTeamData>();
                    List<string> notif_players_id = new List<string>();
                    // Each team entry is added to Tornoment_Team_Data, and its onesignal_userid is
                    // collected for the notification below.
                    for (int i = 0; i < output["teamdata"].Count; i++)
                    {
                        TornomentTeamData tem = new TornomentTeamData();
                        tem.InitJson(output["teamdata"][i]);
                        notif_players_id.Add(tem.onesignal_userid);
                        Ins.tornoment_center.Tornoment_Team_Data.Add(tem);
                    }
                    // A non-empty match list in the new tournament is what triggers the
                    // FullTornoment event and the push to the collected ids.
                    if (newtor.matchs.Count > 0)
                    {
                        Analytics.CustomEvent("FullTornoment");
                        OneSignalCtrl.INS.SendNotificationToUsers(notif_players_id, "تورنومنت شروع شد");
                    }
                    // The reply's gem value is negated, so a reply of 10 passes -10 to
                    // AddTimingGEM.
                    MainMenuCtrl.Ins.AddTimingGEM(output["gem"].AsInt * -1);
                    WindowsCtrl.Ins.subtournament.show(false);
                    WindowsCtrl.Ins.winlisttournament.gameObject.SetActive(false);
                }

            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }
}
