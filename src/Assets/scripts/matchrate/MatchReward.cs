/*
 * Reports a finished match to the cloud-code function "endmatch_V2" and shows the coin and fan
 * rewards that come back. GetReward updates the local team state, then sends the set score, the
 * played player names, the opponent's details and every team player's status while a loading
 * indicator runs. On success the callback updates the coin, fan and day counters, the daily match
 * gift stars, the friendly match history and the achievements. On failure it clears the reward
 * texts and opens a warning keyed "ret", and answering that warning sends MsgCallback back into
 * GetReward with the same score data.
 */
using UnityEngine;
using UnityEngine.UI;
using RestSharp;
using System;
using Backtory.Core.Public;
using SimpleJSON;
using System.Collections.Generic;
using Backtory.InAppPurchase;

public class MatchReward : MonoBehaviour {

    public ParticleSystem Coin_Partical;
    public SoundCtrl MySound;

    public Text cointxt;
    public Text fantext;

    /// <summary>
    /// Params does not carry ForLeave, so this field is what brings the flag into the retry started
    /// from MsgCallback.
    /// </summary>
    public bool LastForLeave = false;

    public void MsgCallback(MsgResult R)
    {
        // "ret" is the key of the failure message opened in GetReward, so this branch is a retry
        // of the same match report.
        if (R.Key == "ret")
        {
            // The panel is hidden during the retry; the request callback shows it again whatever
            // the outcome.
            gameObject.SetActive(false);
            List<string> P=new List<string>();
            // The metadata reuses the keys GetReward wrote into Params ("playedplayer", "setWIN",
            // "SetLoss"), so the retry gets the original values back.
            for (int i = 0; i < R.Metadata["playedplayer"].Count; i++)
            {
                P.Add(R.Metadata["playedplayer"][i].Value);
            }
            GetReward(R.Metadata["setWIN"].AsInt, R.Metadata["SetLoss"].AsInt, P, LastForLeave);
        }
	}
	// Update is called once per frame
	void Update () {

    }

    public void Start()
    {
        
    }
 
    /// <summary>
    /// setWIN and SetLoss are set counts. ForLeave marks a match that was left, which skips the
    /// match and win achievements in the callback.
    /// </summary>
    public void GetReward(int setWIN,int SetLoss,List<string> Pname,bool ForLeave)
    {
        WindowsCtrl.Ins.SubMenuFrMatc.gameObject.SetActive(true);
        BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.Home, null);
        LastForLeave = ForLeave;
        // This runs before playerStatus is built, so the status values sent are read after
        // SyncNewStatus has applied this result.
        MainMenuCtrl.Ins.user.teamdata.SyncNewStatus(setWIN, SetLoss,Pname) ;
        
        JsonArray playerStatus = new JsonArray();
        for(int i=0;i< MainMenuCtrl.Ins.user.teamdata.players.Count;i++)
        {
            JsonObject node = new JsonObject();
            node.Add("id", MainMenuCtrl.Ins.user.teamdata.players[i].id);
            node.Add("status", MainMenuCtrl.Ins.user.teamdata.players[i].status);
            playerStatus.Add(node);
        }


        // Both branches of the callback end this loading indicator.
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject Params = new JsonObject();
        JsonArray PN = new JsonArray();
        PN.Clear();
        for (int i = 0; i < Pname.Count; i++)
        {
            PN.Add(Pname[i]);
        }
        Params.Add("id", MainMenuCtrl.Ins.user.id);
        Params.Add("setWIN", setWIN);
        Params.Add("SetLoss", SetLoss);
        Params.Add("playedplayer", PN);

        // The opponent's logo id is sent as a string, and the opponent fields come from the
        // pre-match submenu.
        Params.Add("opplogoid", WindowsCtrl.Ins.SubMenuFrMatc.T.logoid.ToString());
        Params.Add("oppuserid", WindowsCtrl.Ins.SubMenuFrMatc.userid);
        Params.Add("oppteamname", WindowsCtrl.Ins.SubMenuFrMatc.T.teamname);
        Params.Add("playerStatus", playerStatus);

        BacktoryCloudcode.RunInBackground<string>("endmatch_V2", Params, (IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            // The panel is shown again for success and failure, because the failure branch shows
            // its reward texts cleared.
            gameObject.SetActive(true);
            if (backtoryResponse.Successful)
            {
                List<Send_Achievement> Sa;

                // A win counts only when setWIN is strictly greater than SetLoss, so a 2-2 result
                // adds the match achievement but not the win.
                if (!ForLeave)
                {
                    Sa= new List<Send_Achievement>();
                    Sa.Add(new Send_Achievement(Achievementvar.match, 1));
                    if (setWIN > SetLoss) { Sa.Add(new Send_Achievement(Achievementvar.win, 1)); }

                    MainMenuCtrl.Ins.applay_achievement(Sa);

                }

                JSONNode J = JSON.Parse(backtoryResponse.Body);
                int newcoin = J["coin"].AsInt;
                int newfan = J["fan"].AsInt;
                int newday = J["dayofstart"].AsInt;

                cointxt.text = newcoin.ToString();
                int newtime = J["timegiftlast"].AsInt;
                fantext.text = newfan.ToString();
                MainMenuCtrl.Ins.AddTimingCoin(newcoin);
                MainMenuCtrl.Ins.AddTimingFans(newfan);
                MainMenuCtrl.Ins.AddTimingDay(newday);

                // The star count is the local cur minus the server's matchgift Cur; for example,
                // cur 3 and a server Cur of 1 gives AddStar(2).
                DayMatchGift.Ins.State.AddStar(DayMatchGift.Ins.State.cur - J["matchgift"]["Cur"].AsInt);
                DayMatchGift.Ins.DrawShape();

                match_history_List ml = new match_history_List();
                ml.teamname = WindowsCtrl.Ins.SubMenuFrMatc.T.teamname;
                ml.userid = WindowsCtrl.Ins.SubMenuFrMatc.userid;
                ml.logoid = WindowsCtrl.Ins.SubMenuFrMatc.T.logoid;
                ml.setwin = setWIN;
                ml.setloss = SetLoss;

                // A draw goes into the loss column of the history, just as the win check above
                // treats it.
                if (setWIN > SetLoss)
                {
                    MainMenuCtrl.Ins.user.friendly_match_history.AddRunTime(1, 0, ml);
                }
                else { MainMenuCtrl.Ins.user.friendly_match_history.AddRunTime(0, 1, ml); }

                MySound.Start();
                MySound.PlaySound1();


                // Particles play only for a positive coin reward, so a reward of 0 shows the text
                // without the effect.
                if (newcoin>0)
                {
                    Coin_Partical.Play();
                }

                // The saved "LastGameState" key is removed only after the server has accepted the
                // result.
                PlayerPrefs.DeleteKey("LastGameState");

                if(setWIN > SetLoss)
                {
                    // Invoke calls the named method on the first CafeIntent found, after a delay
                    // of 1 second.
                    FindObjectOfType<CafeIntent>().Invoke("Take_Rate_fromUser",1);
                }

            }
            else {

                cointxt.text = String.Empty;
                fantext.text = String.Empty;

                // Params.ToString() goes along as the message metadata, and MsgCallback reads it
                // back when the user answers.
                WindowsCtrl.Ins.msgctrl.ShowMessage("ret", MeldarioMultiLanguage.INS.LanguageCenter.GetKey( "msg_math_reward_notok"), Params.ToString(), MsgBoxType.warning, this.gameObject, false);
            }
        });

    }
}
