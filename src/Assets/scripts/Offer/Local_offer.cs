/*
 * Builds one discounted bundle offer per cycle and stores it in PlayerPrefs as JSON. MakeOffer
 * picks either a logo with home and away kits or a ball with a ball effect, adds a random player
 * not in the team, sets a start three to four days ahead, schedules a notification and calls Init.
 * Init reloads the stored offer; once it opens, it fixes a 24 hour end time and starts the
 * countdown, which Update runs through Tik until a new offer replaces it. Draw must run before
 * Buy, because it sets the two items Buy sends to cloud code.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RestSharp;
using SimpleJSON;
using Backtory.Core.Public;

public class Local_offer : MonoBehaviour
{
    public GameObject OfferRoot, IcoRoot;
    public Text IcoTime, OfferTime;
    /// <summary>
    /// FromJson and ToJson use the same keys, so the PlayerPrefs string round-trips. cost is the
    /// price in gems, startunix is the server time the offer opens, and len is -1 before opening or
    /// the unix end time after. type is 0 for the logo and kit bundle or 1 for the ball bundle.
    /// </summary>
    [System.Serializable]
    public class Local_Offer_Stract
    {
        public string player_id;
        public string logo_id;
        public string ball_id;
        public string arena_id;
        public string partical_id;
        public string kit_h_id;
        public string kit_a_id;
        public int cost;
        public int startunix;
        public int len;
        public int type;
        public Local_Offer_Stract()
        {

        }
    
        public void FromJson(string s)
        {
            JSONNode J = JSONNode.Parse(s);
            player_id = J["player_id"].Value;

            logo_id = J["logo_id"].Value;

            ball_id = J["ball_id"].Value;

            arena_id = J["arena_id"].Value;

            partical_id = J["partical_id"].Value;

            kit_h_id = J["kit_h_id"].Value;

            kit_a_id = J["kit_a_id"].Value;

            cost = J["cost"].AsInt;

            startunix = J["startunix"].AsInt;

            len = J["len"].AsInt;

            type = J["type"].AsInt;
        }
        public JsonObject ToJson()
        {
            JsonObject j = new JsonObject
            {
                  {"player_id",player_id},
                  {"logo_id",logo_id},
                  {"ball_id",ball_id},
                  {"arena_id",arena_id},
                  {"partical_id",partical_id},
                  {"kit_h_id",kit_h_id},
                  {"kit_a_id",kit_a_id},
                  {"cost",cost},
                  {"startunix",startunix},
                  {"len",len},
                  {"type",type},
            };
            return j;
        }

    }
    public Local_Offer_Stract MyOffer;

    public GameObject Offer1, Offer2;
    public PlayerCardDraw PCD;
    public Image Logo, Ball, Arena, Partical,KitH,KitA;
    public Text Cost_txt;

    /// <summary>
    /// Rebuilt from the player source text in both Draw and GetPlayer.
    /// </summary>
    public PlayerCircluate Player_Circulate = new PlayerCircluate();
    /// <summary>
    /// One logo and kit candidate; the constructor takes the home kit, then the away kit, then the
    /// logo id.
    /// </summary>
    public class SET_offer
    {
        public string kIT_H;
        public string logo;
        public string kit_A;
        public SET_offer(string kh, string ka, string l)
        {
            kIT_H = kh;
            kit_A = ka;
            logo = l;
        }
    }
  
    /// <summary>
    /// Candidate bundles, refilled by MakeOffer for type 0 offers.
    /// </summary>
    public List<SET_offer> Allset = new List<SET_offer>();
    /// <summary>
    /// True while an opened offer is counting down; Update calls Tik only while it is set.
    /// </summary>
    bool InOffer = false;
    public void Init()
    {
        InOffer = false;
        // "Null" means no offer is stored, which makes a new one.
        string s = PlayerPrefs.GetString("LocalOffer", "Null");
        if (s == "Null")
        {
            MakeOffer();
        }
        else
        {
            MyOffer = new Local_Offer_Stract();
            MyOffer.FromJson(s);
            // The offer shows only once the server clock reaches its start time.
            if (MyOffer.startunix <= MainMenuCtrl.Ins.server.Now_unix)
            {
                // On the first Init after opening, len becomes the end time 24 hours out and is
                // saved, so later runs keep the same deadline. Example: opened at 1,000,000 gives
                // len 1,086,400.
                if (MyOffer.len == -1)
                {
                    MyOffer.len = MainMenuCtrl.Ins.server.Now_unix + 60 * 60 * 24;
					
						PlayerPrefs.SetString("LocalOffer", MyOffer.ToJson().ToString());
						PlayerPrefs.Save();
					
                }
                // The panel pops up by itself once per offer; MakeOffer deletes this flag so the
                // next offer pops up again.
                if (PlayerPrefs.GetInt("ViewLocalOffer", 0) == 0)
                {
                    Draw();
                    PlayerPrefs.SetInt("ViewLocalOffer", 1);
                }
              
                    InOffer = true;
                
            }
            else
            {
                // Before the start time the icon and panel stay hidden and InOffer stays false, so
                // nothing changes until Init runs again.
                IcoRoot.gameObject.SetActive(false);
                OfferRoot.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Set by Draw to the two priced items of the shown bundle and sent by Buy.
    /// </summary>
    OneItemCost item1 = new OneItemCost(), item2 = new OneItemCost();
   
    /// <summary>
    /// Writes into the existing MyOffer, overwriting type and cost. Ids belonging to the other
    /// bundle type keep whatever values they had.
    /// </summary>
    public void MakeOffer()
    {
        PlayerPrefs.DeleteKey("ViewLocalOffer");
        bool ok = false;
        // Integer Random.Range excludes its upper bound, so type is 0 or 1 with even odds.
        MyOffer.type = UnityEngine.Random.Range(0, 2);
        MyOffer.cost = 0;
        if (MyOffer.type == 0)
        {
            Allset.Clear();
            Allset.Add(new SET_offer("BAY_H", "BAY_A","1000"));
            Allset.Add(new SET_offer("PSG_H", "PSG_A","1003"));
            Allset.Add(new SET_offer("JUV_H", "JUV_A","1004"));
            Allset.Add(new SET_offer("ARS_H", "ARS_A","1009"));
            Allset.Add(new SET_offer("CHE_H", "CHE_A","1012"));
            Allset.Add(new SET_offer("MAU_H", "MAU_A","1005"));
            Allset.Add(new SET_offer("FCB_H", "FCB_A","1011"));
            Allset.Add(new SET_offer("RLM_H", "RLM_A","1001"));
            Allset.Add(new SET_offer("PER_H", "PER_A","1023"));
            Allset.Add(new SET_offer("EST_H", "EST_A","1020"));
            Allset.Add(new SET_offer("IRI_H", "IRI_A","1100"));
            
            // Null when no set qualifies, which leaves ok false and hides the offer.
            SET_offer S = GetItemFromSet();
            if (S != null)
            {
                MyOffer.logo_id = S.logo;
                MyOffer.kit_h_id = S.kIT_H;
                MyOffer.kit_a_id = S.kit_A;
                OneItemCost l = new OneItemCost();
                OneItemCost kh = new OneItemCost();
                // Only the logo and home kit are priced; the away kit adds nothing to cost.
                l = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.Logo, MyOffer.logo_id);
                kh = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.KitClub, MyOffer.kit_h_id);
                MyOffer.cost += kh.cost;
                MyOffer.cost += l.cost;
                ok = true;
            }
        }
        else
        {
            // Both a ball and a ball effect must be found, or this bundle is dropped.
            OneItemCost B = GetItem(ShopSKU.Ball1);
            OneItemCost P = GetItem(ShopSKU.BallEffect);
            if (P!=null && B != null)
            {
                MyOffer.ball_id = B.id;
                MyOffer.partical_id = P.id;
                MyOffer.cost += B.cost;
                MyOffer.cost += P.cost;
                ok = true;
            }
        }
        if (ok)
        {


            // Adds a random player not already in the team, plus the direct gem price of that
            // player's card level.
            player P = GetPlayer();
            P.ClacRate();
            MyOffer.player_id = P.id;
          
            
            MyOffer.cost += MainMenuCtrl.Ins.CardUpCtrl.GetLevel(P.Rate).DirectByGem;
            // The total is cut to 60 percent and truncated: 100 + 200 + 500 = 800 gems becomes
            // 480.
            MyOffer.cost =(int)((((float)MyOffer.cost) * 0.60f));


            // -1 marks an offer not yet opened; Init replaces it with the end time.
            MyOffer.len = -1;
            // Opens between 259,200 and 345,599 seconds from now, that is 3 to just under 4 days.
            MyOffer.startunix = MainMenuCtrl.Ins.server.Now_unix + UnityEngine.Random.Range(3 * 24 * 3600, 4 * 24 * 3600);
            string title = "والیبال 2018";
            string message = "یه پیشنهاد ويژه داری, برو ببین چیه";
            // Notification id 6 fires when the offer opens. The delay is passed in milliseconds,
            // so the gap in seconds is multiplied by 1000.
            LocalNotification.SendNotification
                                                    (6,
                                                    ((long)(MyOffer.startunix - MainMenuCtrl.Ins.server.Now_unix)) * 1000,
                                                    title,
                                                   message,
                                                   new Color32(255, 68, 68, 255),
                                                   true,
                                                   true,
                                                  true,
                                                   string.Empty,
                                                   null,
                                                   "default"
                                                    );


            PlayerPrefs.SetString("LocalOffer", MyOffer.ToJson().ToString());
            PlayerPrefs.Save();
            // Init reloads the saved string, and since startunix is still in the future it hides
            // the icon and panel.
            Init();
            UnityEngine.Analytics.Analytics.CustomEvent("MakeOffer", new Dictionary<string, object>
                    {
                        { "type", MyOffer.type },
                    });
        }
        else
        {
            // Nothing is saved when no bundle could be built, so the next Init runs MakeOffer
            // again.
            OfferRoot.gameObject.SetActive(false);
            IcoRoot.gameObject.SetActive(false);
        }
    }
    public void Draw()
    {
        OfferRoot.gameObject.SetActive(true);
        // Only the panel matching the offer's type stays visible.
        Offer1.gameObject.SetActive(false);
        Offer2.gameObject.SetActive(false);
        if (MyOffer.type == 0)
        {
            Offer1.gameObject.SetActive(true);
        }
        else
        {
            Offer2.gameObject.SetActive(true);
        }
        Player_Circulate = new PlayerCircluate();
        // The player card is found by id in a freshly built base list.
        Player_Circulate.Full_BacePlayerList(WindowsCtrl.Ins.findPlayer.source.text);
        PCD.draw(Player_Circulate.Find(MyOffer.player_id), PlayerCardDraw.UsageType.NONE, false);
        if (MyOffer.type == 0)
        {
            Logo.sprite = ResourceCtrl.Ins.GetLogo(MyOffer.logo_id);
            // item1 and item2 are taken from the cost table here, so Buy relies on Draw having run
            // for this offer.
            item1 = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.Logo, MyOffer.logo_id);
            item2 = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.KitClub, MyOffer.kit_h_id);
            KitH.sprite = ResourceCtrl.Ins.GetFCKit(MyOffer.kit_h_id);
            KitA.sprite = ResourceCtrl.Ins.GetFCKit(MyOffer.kit_a_id);
        }
        else
        {
            Ball.sprite = ResourceCtrl.Ins.GetBallIcon(MyOffer.ball_id);
            Partical.sprite = ResourceCtrl.Ins.GetBallEffectIcon(MyOffer.partical_id);
            item1 = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.Ball1, MyOffer.ball_id);
            item2 = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.BallEffect, MyOffer.partical_id);
        }
        // Groups the digits in threes with the current culture's separator.
        Cost_txt.text = MyOffer.cost.ToString("###,###,###,###");
    }
    /// <summary>
    /// The skip checks do not depend on i: owning the whole kit category, the whole logo category
    /// or ALL rules out every set. Otherwise a set qualifies only if neither its home kit nor its
    /// logo is owned. One qualifying set is picked at random, or null if none qualifies.
    /// </summary>
    SET_offer GetItemFromSet()
    {
        List<SET_offer> ok = new List<SET_offer>();
        for (int i = 0; i < Allset.Count; i++)
        {
            bool skip = false;
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.KitClub.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                skip = true;
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Logo.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                skip = true;
            if (!skip)
            {
                OneItemCost OIC = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.KitClub, Allset[i].kIT_H);
                OneItemCost OILogo = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.Logo, Allset[i].logo);
                if (!MainMenuCtrl.Ins.user.IsBuy_On_Item(OIC) && !MainMenuCtrl.Ins.user.IsBuy_On_Item(OILogo))
                {
                    ok.Add(Allset[i]);
                }
            }
        }
        if (ok.Count > 0)
            return ok[UnityEngine.Random.Range(0, ok.Count)];

        else return null;
    }
    /// <summary>
    /// Picks a random unowned item of the given category from the full cost table. Returns null if
    /// the category or ALL is owned as a whole, or if every item is owned.
    /// </summary>
    OneItemCost GetItem(ShopSKU targettype)
    {
        bool skip = false;
        List<OneItemCost> ok = new List<OneItemCost>();
        int c = 0;

        if (MainMenuCtrl.Ins.user.IsBuyGoods(targettype.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
            skip = true;
        if (!skip)
        {
            for (int i = 0; i < MainMenuCtrl.Ins.ItemCostCtrl.allCost.Count; i++)
            {
                if (MainMenuCtrl.Ins.ItemCostCtrl.allCost[i].sku == targettype)
                    if (!MainMenuCtrl.Ins.user.IsBuy_On_Item(MainMenuCtrl.Ins.ItemCostCtrl.allCost[i]))
                    {
                        ok.Add(MainMenuCtrl.Ins.ItemCostCtrl.allCost[i]);
                    }  
            }
        }
        if (ok.Count > 0)
            return ok[UnityEngine.Random.Range(0, ok.Count)];
        else return null;
    }
    /// <summary>
    /// Collects clones of base players whose ids are not in the team and picks one at random, or
    /// null if the team holds them all.
    /// </summary>
    player GetPlayer()
    {
        List<player> AllSypplayers = new List<player>();
        Player_Circulate = new PlayerCircluate();
        Player_Circulate.Full_BacePlayerList(WindowsCtrl.Ins.findPlayer.source.text);
        for (int i = 0; i < Player_Circulate.BacePlayerList.Count; i++)
        {
            if (!MainMenuCtrl.Ins.user.teamdata.PlayerInMyTeam(Player_Circulate.BacePlayerList[i].id))
            {
                player P = new player();
                P.Clone(Player_Circulate.BacePlayerList[i]);
                AllSypplayers.Add(P);
            }
        }
        if (AllSypplayers.Count > 0)
            return AllSypplayers[UnityEngine.Random.Range(0, AllSypplayers.Count)];
        return null;
    }
    /// <summary>
    /// Handles the answer to the gem question shown by Buy; a positive reply to key neddeGEM opens
    /// the gem shop.
    /// </summary>
    public void MsgCallback(MsgResult Res)
    {
        if (Res.Result)
        {
            if (Res.Key == "neddeGEM")
            {
                WindowsCtrl.Ins.GoShopGem();
            }
        }
    }
    public void Buy()
    {
        // Local check first; the server checks again and can still reply gemneeded.
        if (MainMenuCtrl.Ins.user.gem < MyOffer.cost)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question,this.gameObject, true); 
            return;
        }
        UnityEngine.Analytics.Analytics.CustomEvent("BuyOffer", new Dictionary<string, object>
                    {
                        { "Cost", MyOffer.cost },
                    });
        WindowsCtrl.Ins.loading.StartLoading();
        // cost is sent negative as the gem change; the player and both items come from the last
        // Draw.
        JsonObject param = new JsonObject
        {
            { "id", MainMenuCtrl.Ins.user.id },
            { "player", PCD.P.ToJson() },
            { "item1", item1.ToJson() },
            { "item2", item2.ToJson() },
            {"cost", (MyOffer.cost)*-1},
        };

        BacktoryCloudcode.RunInBackground<string>("buy_local_offer", param, (IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                if (backtoryResponse.Body == "gemneeded")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM",MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"),  MsgBoxType.question,this.gameObject, true);
                }
                else
                {
                    // On success both items and the player are added to the local user data and
                    // the gem count drops by cost through AddTimingGEM. The stored offer is
                    // deleted, so the next Init makes a new one.
                    One_Item_Buy i = new One_Item_Buy();
                    i.id = item1.id;
                    i.sku = item1.sku;
                    MainMenuCtrl.Ins.user.Buyed_One_Item.Add(i);
                    i = new One_Item_Buy();
                    i.id = item2.id;
                    i.sku = item2.sku;
                    MainMenuCtrl.Ins.user.Buyed_One_Item.Add(i);
                    MainMenuCtrl.Ins.AddTimingGEM(MyOffer.cost*-1);
                    PlayerPrefs.DeleteKey("LocalOffer");
                    OfferRoot.gameObject.SetActive(false);
                    IcoRoot.gameObject.SetActive(false);
                    MainMenuCtrl.Ins.user.teamdata.players.Add(PCD.P);

                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning,this.gameObject, true);
            }
        }); 
    }
    void Tik()
    {
        // Len is seconds left, because len holds the end unix time. At zero or below, a new offer
        // is made and both views are hidden.
        int Len = MyOffer.len - MainMenuCtrl.Ins.server.Now_unix;
        IcoTime.text = WindowsCtrl.Ins.IntToShortTime(Len);
        OfferTime.text = WindowsCtrl.Ins.IntToShortTime(Len);
        if (Len <= 0)
        {
            InOffer = false;
            MakeOffer();
            IcoRoot.gameObject.SetActive(false);
            OfferRoot.gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Runs every frame while an offer is open, keeping both timer texts current.
        if (InOffer)
            Tik();
    }
}
