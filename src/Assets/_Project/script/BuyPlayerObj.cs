/*
 * Shows one player offered for gems and buys it through the "BuyLocalPlayer" cloud function. Draw
 * must run first: it renders the card and stores the price and the follow-up action that StartBuy
 * and BuyLocalPlayer later use. The purchase is checked locally for team size, duplicates and gem
 * balance, then checked again on the server, whose reply is either an error keyword or the whole
 * updated team as JSON. On success the local team list and gem count are updated, the calling
 * finder window is told which player was bought, and this object destroys itself.
 */
using UnityEngine;
using RestSharp;
using Backtory.Core.Public;
using System.Collections.Generic;
using UnityEngine.Analytics;
using SimpleJSON;

public class BuyPlayerObj : MonoBehaviour {

    public PlayerCardDraw PC;

    /// <summary>
    /// Chooses which finder window, if any, is told about a completed purchase; none notifies no
    /// window.
    /// </summary>
    public enum EndBuyEffect {none,findplayer,youngfind};

  
    public UnityEngine.UI.Text Cost;

    int mycost;

    EndBuyEffect Myeffect;

    

    /// <summary>
    /// Answers the question box shown when gems run short; confirming it opens the gem shop.
    /// </summary>
    public void MsgCallback(MsgResult Res)
    {
        if (Res.Result)
        {
            if (Res.Key== "neddeGEM")
            {
                WindowsCtrl.Ins.GoShopGem();
            }
        }
    }

    public void Draw(player p,int cost,EndBuyEffect endtype)
    {
        Myeffect = endtype;
        mycost = cost;
        PC.draw(p, PlayerCardDraw.UsageType.NONE);
        Cost.text = cost.ToString();
    }

    public void StartBuy()
    {
        BuyLocalPlayer(PC.P, mycost);
    }
   
    /// <summary>
    /// Local pre-checks in order: team already at maxTeamPlayer, player already in the team, then
    /// too few gems; each shows a message and stops before any request is made.
    /// </summary>
    void BuyLocalPlayer(player buyedP, int gem)
    {
        if (MainMenuCtrl.Ins.user.teamdata.players.Count >= MainMenuCtrl.Ins.maxTeamPlayer)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_maxteamSize"), MsgBoxType.warning, this.gameObject);
            return;


        }
        if (MainMenuCtrl.Ins.user.teamdata.PlayerInMyTeam(buyedP.id))
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_playerinTeam"), MsgBoxType.warning, this.gameObject);
            return;
        }
        if (MainMenuCtrl.Ins.user.gem < gem)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject);
            return;
        }

        Analytics.CustomEvent("BuyPlayer", new Dictionary<string, object>
                                    {
                                        {"Rate", buyedP.Rate}
                                    });



        // The bought player is sent with stamina 4.
        buyedP.stamina = 4;

        JsonObject PlayerJson = new JsonObject();
        PlayerJson.Add("id", MainMenuCtrl.Ins.user.id);
        PlayerJson.Add("player", buyedP.ToJson());
        // The price is sent as a negative amount, so a cost of 400 is sent as -400.
        PlayerJson.Add("gem", gem * -1);
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryCloudcode.RunInBackground<string>("BuyLocalPlayer", PlayerJson, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                // The server repeats the local checks and answers with one of these keywords; any
                // other successful body is parsed as the team's player array.
                if (backtoryResponse.Body == "gemneeded")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject);
                }
                else if (backtoryResponse.Body == "playerinteam")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_playerinTeam"), MsgBoxType.warning, this.gameObject);
                }
                else if (backtoryResponse.Body == "maxteamSize")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_maxteamSize"), MsgBoxType.warning, this.gameObject);


                }
                else
                {
                    List<Send_Achievement> achievements = new List<Send_Achievement>();
                    achievements.Add(new Send_Achievement(Achievementvar.buy_player, 1));
                    MainMenuCtrl.Ins.applay_achievement(achievements);

                    // The local team list is replaced wholesale by the server's array rather than
                    // having the new player appended.
                    MainMenuCtrl.Ins.user.teamdata.players.Clear();
                    JSONNode JRoot = SimpleJSON.JSONNode.Parse(backtoryResponse.Body);
                    for (int i = 0; i < JRoot.Count; i++)
                    {
                        player p = new player();
                        p.init_with_json(JRoot[i]);
                        MainMenuCtrl.Ins.user.teamdata.players.Add(p);
                    }
                    // Deducts the price locally with the same negative amount sent to the server.
                    MainMenuCtrl.Ins.AddTimingGEM(gem * -1);

                    if (Myeffect == EndBuyEffect.findplayer)
                    {
                        WindowsCtrl.Ins.findPlayer.EndBuyPlayer(PC.P.id);
                    }
                    else if (Myeffect == EndBuyEffect.youngfind)
                    {
                        WindowsCtrl.Ins.winFindYoungPlayer.EndBuyPlayer(PC.P.id);
                    }
                    Destroy(this.gameObject);
                    // The result box is attached to the young-player window's GameObject, since
                    // this GameObject has just been scheduled for destruction.
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_buyplayercomplet"), MsgBoxType.warning, WindowsCtrl.Ins.winFindYoungPlayer.gameObject);

                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

}
