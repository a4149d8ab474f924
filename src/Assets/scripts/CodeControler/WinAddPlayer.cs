/*
 * A window that offers newly generated player cards and then commits them to the user's team. Show
 * creates Count random players whose ids the team does not already hold. ShowPlayer displays a
 * given list instead. Both store the cards in newplayer, which UpdateTeam later adds to the team.
 * UpdateTeam recomputes the best arrangement and sends players and arrangement to the "AddPlayer"
 * cloud code. On success it rebuilds the team from the server reply; on failure it removes the
 * added players and restores the old arrangement.
 */
using UnityEngine;
using System.Collections.Generic;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;

public class WinAddPlayer : MonoBehaviour
{
    public GameObject root;
    public GameObject Obj;
    /// <summary>
    /// Set by Show and read in the UpdateTeam callback; ShowPlayer leaves it as it was.
    /// </summary>
    bool ForFirst;
    public PlayerCircluate Player_Circulate;
    public TextAsset NationalPlayer;
    List<player> newplayer = new List<player>();
    // Use this for initialization
    void Start()
    {

    }
    public void Show(int Count)
    {
        // For example, Count 9 gives first-team mode: one Silver and one Gold card, then 7 general
        // cards.
        if (Count >= 9)
        {
            ForFirst = true;
        }
        else
        {
            ForFirst = false;
        }
        newplayer = new List<player>();
        // This collects the ids already in the team. Each generated id is appended as well, so no
        // card repeats within the batch.
        List<string> OwnID = new List<string>();
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        // The main menu's pool is filled from BacePlayer text only when it is empty.
        if (MainMenuCtrl.Ins.Player_Circulate.BacePlayerList.Count <= 0)
        {
            MainMenuCtrl.Ins.Player_Circulate.Full_BacePlayerList(MainMenuCtrl.Ins.BacePlayer.text);
        }

        for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++)
        {
            OwnID.Add(MainMenuCtrl.Ins.user.teamdata.players[i].id);
        }
        if (ForFirst == true)
        {
            // First-team mode draws from this window's own pool, which is filled from
            // NationalPlayer text when empty.
            if (Player_Circulate.BacePlayerList.Count <= 0)
            {
                Player_Circulate.Full_BacePlayerList(NationalPlayer.text);
            }
            player p = new player();
            p.Clone(Player_Circulate.GetOnePlayerWithtype(OwnID, CardType.Silver));
            // Random.Range with int bounds excludes the upper bound, so the status is 2 or 3.
            p.status = Random.Range(2, 4);
            newplayer.Add(p);
            OwnID.Add(p.id);
            GameObject card = Instantiate(Obj, root.transform);
            card.transform.SetParent(root.transform);
            card.transform.localScale = new Vector3(1f, 1f, 1f);
            card.GetComponent<PlayerCardDraw>().draw(p, PlayerCardDraw.UsageType.ForCard);

            p = new player();
            p.Clone(Player_Circulate.GetOnePlayerWithtype(OwnID, CardType.Gold));
            p.status = Random.Range(2, 4);
            newplayer.Add(p);
            OwnID.Add(p.id);
            card = Instantiate(Obj, root.transform);
            card.transform.SetParent(root.transform);
            card.transform.localScale = new Vector3(1f, 1f, 1f);
            card.GetComponent<PlayerCardDraw>().draw(p, PlayerCardDraw.UsageType.ForCard);
            // The two special cards count toward Count, so the general loop makes two fewer.
            Count = Count - 2;
        }
        for (int i = 0; i < Count; i++)
        {
            player p = new player();
            p.Clone(MainMenuCtrl.Ins.Player_Circulate.GetOnePlayer(OwnID, PlayerPost.None));
            p.status = Random.Range(2, 4);
            newplayer.Add(p);
            OwnID.Add(p.id);
            GameObject card = Instantiate(Obj, root.transform);
            card.transform.SetParent(root.transform);
            card.transform.localScale = new Vector3(1f, 1f, 1f);
            card.GetComponent<PlayerCardDraw>().draw(p, PlayerCardDraw.UsageType.ForCard);
        }

        this.gameObject.SetActive(true);
    }

    public void ShowPlayer(List<player> players)
    {
        // The given list is stored by reference, so UpdateTeam commits those same objects.
        newplayer = players;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < newplayer.Count; i++)
        {
            GameObject card = Instantiate(Obj, root.transform);
            card.transform.SetParent(root.transform);
            card.transform.localScale = new Vector3(1f, 1f, 1f);
            card.GetComponent<PlayerCardDraw>().draw(newplayer[i], PlayerCardDraw.UsageType.ForCard);
        }

        this.gameObject.SetActive(true);
    }

    public void UpdateTeam()
    {
        RestSharp.JsonArray arr = new RestSharp.JsonArray();
        for (int i = 0; i < newplayer.Count; i++)
        {
            arr.Add(newplayer[i].ToJson());
            // The players are added locally before the request so that BestArange below can place
            // them.
            MainMenuCtrl.Ins.user.teamdata.players.Add(newplayer[i]);
        }
        // The previous arrangement is kept so the failure branch can restore it.
        arange OldArange = MainMenuCtrl.Ins.user.arange;
        MainMenuCtrl.Ins.user.arange = MainMenuCtrl.Ins.user.BestArange();
        RestSharp.JsonObject arangeParam = new RestSharp.JsonObject();
        // Each arrangement slot is sent under its own short key inside "arange".
        arangeParam.Add("s", MainMenuCtrl.Ins.user.arange.s);
        arangeParam.Add("lh", MainMenuCtrl.Ins.user.arange.lh);
        arangeParam.Add("ch", MainMenuCtrl.Ins.user.arange.ch);
        arangeParam.Add("rh", MainMenuCtrl.Ins.user.arange.rh);
        arangeParam.Add("oh", MainMenuCtrl.Ins.user.arange.oh);
        arangeParam.Add("l", MainMenuCtrl.Ins.user.arange.l);
        arangeParam.Add("auotl", MainMenuCtrl.Ins.user.arange.auotl);

        RestSharp.JsonObject param = new RestSharp.JsonObject();
        param.Add("id", MainMenuCtrl.Ins.user.id);
        param.Add("players", arr);
        param.Add("arange", arangeParam);
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryCloudcode.RunInBackground<string>("AddPlayer", param, (backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                BackGroundActivityCtrl.INS.reset();
                // The local player list is cleared and rebuilt from the reply, so the server's
                // list replaces the one added above.
                MainMenuCtrl.Ins.user.teamdata.players.Clear();
                JSONNode output = JSON.Parse(backtoryResponse.Body);
                for (int i = 0; i < output.Count; i++)
                {
                    player p = new player();
                    p.init_with_json(output[i]);
                    MainMenuCtrl.Ins.user.teamdata.players.Add(p);
                }
                this.gameObject.SetActive(false);
                if (ForFirst == true)
                {
                    // The coach help texts appear only after a first-team batch.
                    List<string>texts = new List<string>();
                    texts.Add("خوبه, تیمت آمادست");
                    texts.Add("حالا باید تمرین کنی چندتا تمرین برات آماده کردم ");
                    WindowsCtrl.Ins.Coath_help.Show(texts, CoathHelp.CoathHelpType.info);
                }
            }
            else
            {
                // The objects added before the request are removed by reference.
                for (int i = 0; i < newplayer.Count; i++)
                {
                    MainMenuCtrl.Ins.user.teamdata.players.Remove(newplayer[i]);
                }
                MainMenuCtrl.Ins.user.arange = OldArange;
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
