/*
 * Runs the season rollover that retires old players. Show finds every player aged 36 or over and
 * draws them under root, then draws one replacement for each from the shared player pool under
 * root2. UpdateTeam sends the retired ids, the replacements and the current line-up to the server.
 * Only after a successful reply does it apply the same change to the local team. Show fills the
 * two lists and UpdateTeam reads them, so Show has to run first.
 */
using Backtory.Core.Public;
using RestSharp;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class Win_NewYear : MonoBehaviour
{
    public GameObject root;
    public GameObject root2;
    public GameObject Obj;
    /// <summary>
    /// Replacements chosen by Show, one per retired player and in the same order.
    /// </summary>
    private List<player> newplayer = new List<player>();
    private List<player> retired = new List<player>();

    public void Show()
    {
        // Both lists are cleared so a second Show does not carry over earlier picks.
        this.retired.Clear();
        this.newplayer.Clear();
        // Old cards from a previous Show are removed before the new ones are added.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < root2.transform.childCount; i++)
        {
            Destroy(root2.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++)
        {
            if (MainMenuCtrl.Ins.user.teamdata.players[i].GetAge() >= 36)
            {
                this.retired.Add(MainMenuCtrl.Ins.user.teamdata.players[i]);
            }
        }
        for (int i = 0; i < this.retired.Count; i++)
        {
            GameObject retiredCard = Instantiate<GameObject>(this.Obj, this.root.transform);
            retiredCard.transform.SetParent(this.root.transform);
            retiredCard.transform.localScale = new Vector3(1f, 1f, 1f);
            retiredCard.GetComponent<PlayerCardDraw>().draw(this.retired[i], PlayerCardDraw.UsageType.ForCard, true);

        }
        // Fills the base player pool from its text source the first time it is needed.
        if (MainMenuCtrl.Ins.Player_Circulate.BacePlayerList.Count <= 0)
        {
            MainMenuCtrl.Ins.Player_Circulate.Full_BacePlayerList(MainMenuCtrl.Ins.BacePlayer.text);
        }
        // Collects the id of each replacement and passes the growing list to every later draw from
        // the pool.
        List<string> ignoredIds = new List<string>();
        for (int j = 0; j < this.retired.Count; j++)
        {
            player item = new player();
            item.Clone(MainMenuCtrl.Ins.Player_Circulate.GetOnePlayer(ignoredIds, PlayerPost.None));
            this.newplayer.Add(item);
            ignoredIds.Add(item.id);
            GameObject newCard = Instantiate<GameObject>(this.Obj, this.root2.transform);
            newCard.transform.SetParent(this.root2.transform);
            newCard.transform.localScale = new Vector3(1f, 1f, 1f);
            newCard.GetComponent<PlayerCardDraw>().draw(this.newplayer[j], PlayerCardDraw.UsageType.ForCard, true);
        }
        base.gameObject.SetActive(true);
    }

    public void UpdateTeam()
    {
        base.gameObject.SetActive(true);
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject param = new JsonObject();
        JsonArray retiredIds = new JsonArray();
        for (int i = 0; i < this.retired.Count; i++)
        {
            retiredIds.Add(this.retired[i].id);
        }
        // The line-up goes with the request under short keys, one for each position field of the
        // user's arrangement.
        JsonObject arange = new JsonObject();
        arange.Add("s", MainMenuCtrl.Ins.user.arange.s);
        arange.Add("lh", MainMenuCtrl.Ins.user.arange.lh);
        arange.Add("ch", MainMenuCtrl.Ins.user.arange.ch);
        arange.Add("rh", MainMenuCtrl.Ins.user.arange.rh);
        arange.Add("oh", MainMenuCtrl.Ins.user.arange.oh);
        arange.Add("l", MainMenuCtrl.Ins.user.arange.l);
        arange.Add("auotl", MainMenuCtrl.Ins.user.arange.auotl);
        JsonArray newPlayers = new JsonArray();
        for (int j = 0; j < this.newplayer.Count; j++)
        {
            newPlayers.Add(this.newplayer[j].ToJson());
        }
        param.Add("id", MainMenuCtrl.Ins.user.id);
        param.Add("retired", retiredIds);
        param.Add("newplayer", newPlayers);
        param.Add("arange", arange);
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryCloudcode.RunInBackground<string>("retirement", param, delegate (IBacktoryResponse<string> backtoryResponse)
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                // Local changes happen only on success. On failure the window stays open with a
                // network warning, and the lists are kept for another try.
                for (int i = 0; i < this.retired.Count; i++) MainMenuCtrl.Ins.user.teamdata.removePlayer(this.retired[i].id);
                MainMenuCtrl.Ins.user.teamdata.players.AddRange(this.newplayer);
                base.gameObject.SetActive(false);
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, base.gameObject, true);
            }
        });
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
