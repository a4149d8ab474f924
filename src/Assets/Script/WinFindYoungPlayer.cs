/*
 * Runs a timed search for young players whose state is saved as JSON in PlayerPrefs. StartFinding
 * picks five player ids for a requested post and sets a 12-hour search deadline and a later reopen
 * time. It then saves, schedules two local notifications and calls Init. Init reloads the saved
 * state and shows one of three panels: searching (InFind), the offer cards (OfferShow) or the
 * empty start panel (NullActive). Update polls two flags so the countdown texts tick each frame
 * and switch panels when a deadline passes, and EndBuyPlayer drops a bought id from the in-memory
 * offer list.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RestSharp;
using System;

public class WinFindYoungPlayer : MonoBehaviour
{
    public Text FindTargetTimeTxt, ActiveNextOfferTxt;
    public bool ActiveNewOffer;
    /// <summary>
    /// Both int fields of State are Unix-second timestamps, compared against
    /// MainMenuCtrl.Ins.server.Now_unix.
    /// </summary>
    public YuungPlayerOffer State;
    public bool ShowLastOffer;

    public GameObject NullActive, OfferShow, InFind;

    /// <summary>
    /// Init, ShowOffer and the refresh methods set these, and Update reads them to pick which
    /// countdown to refresh each frame.
    /// </summary>
    private bool IsFindTargetUnixActiveTime, IsActiveNextOfferTime;
    public PlayerCircluate Player_Circulate;
    public TextAsset source;
    public GameObject root, Obj;
    [System.Serializable]
    public class YuungPlayerOffer
    {
        public int findTargetUnix;
        public int activeNextOffer;
        public List<string> lastOffer = new List<string>();
    }
    /// <summary>
    /// Writes State as one JSON string under the YuungPlayerOffer key; GetOffer reads back the same
    /// three field names.
    /// </summary>
    public void SaveOffer()
    {
        JsonObject offer = new JsonObject();
        JsonArray lastOffer = new JsonArray();
        for (int i = 0; i < State.lastOffer.Count; i++)
        {
            lastOffer.Add(State.lastOffer[i]);
        }
        offer.Add("findTargetUnix", State.findTargetUnix);
        offer.Add("activeNextOffer", State.activeNextOffer);
        offer.Add("lastOffer", lastOffer);
        PlayerPrefs.SetString("YuungPlayerOffer", offer.ToString());
    }
    public void GetOffer()
    {
        // The literal "null" is returned when nothing was saved, so lastOffer is cleared and both
        // timestamps keep whatever values they already had.
        string tx = PlayerPrefs.GetString("YuungPlayerOffer", "null");
        State.lastOffer.Clear();
        if (tx != "null")
        {
            var J = JSONNode.Parse(tx);
            State.findTargetUnix = J["findTargetUnix"].AsInt;
            State.activeNextOffer = J["activeNextOffer"].AsInt;

            for (int i = 0; i < J["lastOffer"].Count; i++)
            {
                State.lastOffer.Add(J["lastOffer"][i].Value);
            }
        }
    }
    /// <summary>
    /// Picks the panel from two deadlines. Once activeNextOffer is past, a new search may start and
    /// the empty panel shows. Before findTargetUnix the search panel shows, and between the two
    /// deadlines the offer shows. For example, with Now_unix 1000, findTargetUnix 500 and
    /// activeNextOffer 2000, the new-offer test fails, the find time is -500 and the next-offer
    /// time is 1000, so ShowOffer runs.
    /// </summary>
    public void Init()
    {
        this.gameObject.SetActive(true);
        GetOffer();
        ActiveNewOffer = false;
        if (State.activeNextOffer < MainMenuCtrl.Ins.server.Now_unix)
        {
            ActiveNewOffer = true;
        }
        if (ActiveNewOffer)
        {
            ShowLastOffer = false;
        }
        else {
            ShowLastOffer = true;
        }
        if (ShowLastOffer)
        {
            int timeFindTargetUnix = State.findTargetUnix - MainMenuCtrl.Ins.server.Now_unix;
            if (timeFindTargetUnix > 0)
            {
                //ان پروسه
                IsFindTargetUnixActiveTime = true;
                FindTargetTimeTxt.gameObject.SetActive(true);
                NullActive.gameObject.SetActive(false);
                OfferShow.gameObject.SetActive(false);
                InFind.gameObject.SetActive(true);
            }
            else
            {
                int timeActiveNextOfferTime = State.activeNextOffer - MainMenuCtrl.Ins.server.Now_unix;
                if (timeActiveNextOfferTime > 0)
                {
                    ShowOffer();
                    IsActiveNextOfferTime = true;
                }
                else
                {
                    //دکمه جدید
                    IsActiveNextOfferTime = false;
                    BackNullActive();
                }
            }
        }
        else {
            BackNullActive();
        }
    }
    public void BackNullActive()
    {
        NullActive.gameObject.SetActive(true);
        OfferShow.gameObject.SetActive(false);
        InFind.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs each frame while searching. A zero or negative remaining time calls ShowOffer, which
    /// also clears the flag that keeps this method running.
    /// </summary>
    public void RefreshTime()
    {
        int timeFindTargetUnix = State.findTargetUnix - MainMenuCtrl.Ins.server.Now_unix;
        FindTargetTimeTxt.text = WindowsCtrl.Ins.IntToShortTime(timeFindTargetUnix);
        if (timeFindTargetUnix <= 0)
        {
            ShowOffer();
        }
    }
    /// <summary>
    /// Counts down to when a new search may start; at zero it stops its own polling and returns to
    /// the empty panel.
    /// </summary>
    public void RefreshActiveNextOfferTime()
    {
        int timeActiveNextOfferTime = State.activeNextOffer - MainMenuCtrl.Ins.server.Now_unix;
        ActiveNextOfferTxt.text = WindowsCtrl.Ins.IntToShortTime(timeActiveNextOfferTime);
        if (timeActiveNextOfferTime <= 0)
        {
            IsActiveNextOfferTime = false;
            BackNullActive();
        }
    }
    /// <summary>
    /// Post must be a PlayerPost name, because Enum.Parse throws on any other string.
    /// </summary>
    public void StartFinding(string Post)
    {
        //==========================برای آماده سازی پست خاص
        PlayerPost blockPost = (PlayerPost)System.Enum.Parse(typeof(PlayerPost), Post);
        // Starts with every current team player id and gains each new pick; it is passed to
        // GetOnePlayer on every draw.
        List<string> ExpectationList = new List<string>();
        for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++)
        {
            ExpectationList.Add(MainMenuCtrl.Ins.user.teamdata.players[i].id);
        }

        State.findTargetUnix = MainMenuCtrl.Ins.server.Now_unix + 60 * 60 * 12; //12 ساعت

        State.lastOffer.Clear();
        // Fills the candidate pool from both text sources only when it is empty, so repeat calls
        // reuse the loaded pool.
        if (Player_Circulate.BacePlayerList.Count <= 0)
        {
            Player_Circulate.Full_BacePlayerList(source.text);
            Player_Circulate.Add_BacePlayerList(MainMenuCtrl.Ins.BacePlayer.text);
        }
        // Five draws; each result is cloned into a fresh player and only its id is kept.
        for (int i = 0; i < 5; i++)
        {
            player T = new player();
            T.Clone(Player_Circulate.GetOnePlayer(ExpectationList, blockPost));
            State.lastOffer.Add(T.id);
            ExpectationList.Add(T.id);
        }

        // The reopen time counts from the search end, so it falls 60 hours after now.
        State.activeNextOffer = State.findTargetUnix + 2 * 60 * 60 * 24; //۴۸ ساعت
        SaveOffer();
        //ارسال پیام نوتیفیکشن

        string title = "والیبال 2018";
        string msg1 = "بازیکنای جوان که میخواستی آماده ان";
        string msg2 = "مربی آمادست تا برات دنبال بازیکن جوان جدید بگرده";
        // Delays are in milliseconds: the 12-hour wait of 43200 s gives 43,200,000 ms, and the
        // second notice at 216000 s gives 216,000,000 ms.
        LocalNotification.SendNotification(6, (long)((State.findTargetUnix - MainMenuCtrl.Ins.server.Now_unix) * 1000), title, msg1, new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty, null, "default");
        LocalNotification.SendNotification(7, (long)((State.activeNextOffer - MainMenuCtrl.Ins.server.Now_unix) * 1000), title, msg2, new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty, null, "default");
        // Init rereads the state just saved, and with findTargetUnix in the future it shows the
        // search panel.
        Init();
    }
    /// <summary>
    /// Rebuilds the offer cards from the lastOffer ids, switches to the offer panel and starts the
    /// reopen countdown.
    /// </summary>
    public void ShowOffer()
    {
        IsFindTargetUnixActiveTime = false;
        IsActiveNextOfferTime = true;
        FindTargetTimeTxt.gameObject.SetActive(false);

        // Destroy takes effect at frame end, so childCount and the child indices stay stable while
        // this loop runs.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        if (Player_Circulate.BacePlayerList.Count <= 0)
        {
            Player_Circulate.Full_BacePlayerList(source.text);
            Player_Circulate.Add_BacePlayerList(MainMenuCtrl.Ins.BacePlayer.text);
        }
        for (int i = 0; i < State.lastOffer.Count; i++)
        {
            player T = new player();
            // Ids already on the team are skipped, so bought players no longer appear in the shown
            // offer.
            if (!MainMenuCtrl.Ins.user.teamdata.PlayerInMyTeam(State.lastOffer[i]))
            {
                T.Clone(Player_Circulate.Find(State.lastOffer[i]));
                GameObject card = Instantiate(Obj, root.transform);
                card.transform.SetParent(root.transform);
                card.transform.localScale = new Vector3(1, 1, 1);

                T.ClacRate();
                int cost = MainMenuCtrl.Ins.CardUpCtrl.GetLevel(T.Rate).DirectByGem;
                // The gem price comes from the card level for the player's rate and is clamped to
                // 3..200000, so a level cost of 1 becomes 3.
                card.GetComponent<BuyPlayerObj>().Draw(T, Mathf.Clamp(cost, 3, 200000), BuyPlayerObj.EndBuyEffect.youngfind);
            }
        }
        NullActive.gameObject.SetActive(false);
        OfferShow.gameObject.SetActive(true);
        InFind.gameObject.SetActive(false);
    }
    /// <summary>
    /// Removes only the first matching id, in memory only; PlayerPrefs changes only when SaveOffer
    /// next runs.
    /// </summary>
    public void EndBuyPlayer(string ID)
    {
        for (int i = 0; i < State.lastOffer.Count; i++)
        {
            if (State.lastOffer[i] == ID)
            {
                State.lastOffer.RemoveAt(i);
                break;
            }
        }
    }
    private void Update()
    {
        if (IsFindTargetUnixActiveTime)
        {
            RefreshTime();
        }
        if (IsActiveNextOfferTime)
        {
            RefreshActiveNextOfferTime();
        }

    }
}
