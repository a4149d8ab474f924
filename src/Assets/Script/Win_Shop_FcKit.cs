/*
 * Browses football kits stored in ResourceCtrl.Ins.fc_Kit as home and away pairs, one at an even
 * index and the next at the following index. It decides whether the shown pair is owned, then
 * either saves it as the team's shirts or buys it. Next and Previous move index by two and call
 * LockState, which also stores in item the price entry that GOBuy later sends. The start-index
 * fields split the array into ranges: one picks the localisation prefix of the kit name, and the
 * others pick which pack purchase unlocks a kit. A successful buy records the item locally and
 * reruns Show to refresh the lock.
 */
using UnityEngine;
using Backtory.Core;
using RestSharp;
using System.Collections.Generic;
using Backtory.Core.Public;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Win_FcKit : MonoBehaviour {

    public Text CurNum;
    public MeldarioMultiLanguageClient SKUName;
    public SoundCtrl ButtonSound;
    public MeldarioMultiLanguageClient Donebtn;
    public Image H;
    public Image A;
    public Image MainLogoH;
    public Image MainLogoA;

    public int FcKit_Start_Index;
    public int NationKit_Start_Index;
    /// <summary>
    /// The higher range is tested first, so these ranges assume shoppointkit2_Start_Index is not
    /// below shoppointkit1_Start_Index.
    /// </summary>
    public int shoppointkit1_Start_Index;
    public int shoppointkit2_Start_Index;
    


    /// <summary>
    /// Always the home kit's index. The away kit is at index + 1, so index has to stay even and at
    /// most fc_Kit.Length - 2.
    /// </summary>
    public int index = 0;

    public GameObject LockObj;

    /// <summary>
    /// Price entry for the kit on display, refreshed by each LockState; GOBuy uses whatever it last
    /// held.
    /// </summary>
    OneItemCost item = new OneItemCost();

	public void Show() {
        string name = "MyClubeNode";
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("type", "kit");
        Analytics.CustomEvent(name, dict);
        // Show keeps the current index, so reopening the window returns to the last kit viewed.
        H.sprite = ResourceCtrl.Ins.fc_Kit[index];
        A.sprite = ResourceCtrl.Ins.fc_Kit[index+1];
        gameObject.SetActive(true);
        LockState();
    }
    public void Next() 
    {
        index += 2;
        // Wraps so that index + 1 stays in range. With 10 sprites, index 8 becomes 10, which is
        // above 8, so it returns to 0.
        if (index > ResourceCtrl.Ins.fc_Kit.Length-2)
        {
            index = 0;
        }

        H.sprite = ResourceCtrl.Ins.fc_Kit[index];
        A.sprite = ResourceCtrl.Ins.fc_Kit[index + 1];
        LockState();
    }
    public void Previous()
    {
        if (index > 0)
        {
            index -= 2;
        }
        else
        {
            // Going back from 0 jumps to the last pair, which is index 8 for 10 sprites.
            index = ResourceCtrl.Ins.fc_Kit.Length-2;
        }
        H.sprite = ResourceCtrl.Ins.fc_Kit[index];
        A.sprite = ResourceCtrl.Ins.fc_Kit[index + 1];
        LockState();
    }
    public void LockState() 
    {
        ShopSKU sku = ShopSKU.KitClub;
        // Every kit, nation kits included, is looked up by the home sprite's name under the
        // KitClub SKU.
        item = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(sku, ResourceCtrl.Ins.fc_Kit[index].name);
        
            
        // Counts pairs, e.g. index 4 of 10 sprites shows 3/5.
        CurNum.text = ((index/2) + 1) + "/" + ResourceCtrl.Ins.fc_Kit.Length/2;
        if (index >= NationKit_Start_Index)
        {
            // Kits from NationKit_Start_Index on use the KitNation key prefix and the rest use
            // KitClub; this index only affects the displayed name.
            SKUName.Key = "KitNation"+ ResourceCtrl.Ins.fc_Kit[index].name;
        }
        else
        {
            SKUName.Key = "KitClub" + ResourceCtrl.Ins.fc_Kit[index].name;
        }
        SKUName.StartSync();

        // A kit bought on its own makes b false here, which skips the pack checks below and leaves
        // it unlocked.
        bool isLock = MainMenuCtrl.Ins.user.IsBuy_On_Item(item);
        bool b = !isLock;
        if (b) 
        {
            // Otherwise the kit stays locked unless the pack for its range is owned. From
            // shoppointkit2_Start_Index that is ShopPint_Kit2, from shoppointkit1_Start_Index it
            // is ShopPint_Kit1, and below that it is KitClub or ALL.
            if (index >= shoppointkit2_Start_Index)
            {
                if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ShopPint_Kit2.ToString()))
                {
                    b = false;
                }
                else
                {
                    b = true;

                }
            }
            else if (index >= shoppointkit1_Start_Index)
            {
                if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ShopPint_Kit1.ToString()))
                {
                    b = false;
                }
                else
                {
                    b = true;

                }
            }
            else
            {
                if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.KitClub.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                {
                    b = false;
                }
                else
                {
                    b = true;

                }
            }
        }
        LockObj.gameObject.SetActive(b);

        if (!LockObj.activeInHierarchy)
        {
            Donebtn.Key = "text_done";
            Donebtn.StartSync();
        }
        else {
            // A locked kit shows its price instead of a localised label; the key is cleared before
            // the text is set.
            Donebtn.Key = string.Empty;
            Donebtn.transform.GetComponent<Text>().text = item.cost.ToString();
            Donebtn.StartSync();
        }
    }

   
    public void ChangeLogo() 
    {
        string HomeName = MainMenuCtrl.Ins.user.teamdata.homeshirt;
        string thisName = ResourceCtrl.Ins.fc_Kit[index].name;
        if (!LockObj.activeInHierarchy)
        {

            // Choosing the kit already worn as the home shirt only closes the window and sends no
            // request.
            if (HomeName != thisName)
            {
                ButtonSound.PlaySound1();
                WindowsCtrl.Ins.loading.StartLoading();
                JsonObject pram = new JsonObject();
                pram.Add("id", MainMenuCtrl.Ins.user.id);
                pram.Add("homeshirt", ResourceCtrl.Ins.fc_Kit[index].name);
                pram.Add("awayshirt", ResourceCtrl.Ins.fc_Kit[index + 1].name);
                BacktoryCloudcode.RunInBackground<string>("set_team_data", pram, backtoryResponse =>
                {
                    WindowsCtrl.Ins.loading.End();
                    if (backtoryResponse.Successful)
                    {

                        List<Send_Achievement> Archives = new List<Send_Achievement>();
                        
                        // The achievement depends on whether the home kit name is in IsNationKit's
                        // list.
                        if (IsNationKit(ResourceCtrl.Ins.fc_Kit[index].name))
                        {
                            Archives.Add(new Send_Achievement(Achievementvar.cheng_nation_kit, 1));
                        }
                        else {
                            Archives.Add(new Send_Achievement(Achievementvar.cheng_club_kit, 1));
                        }
                        MainMenuCtrl.Ins.applay_achievement(Archives);
                        MainLogoH.sprite = ResourceCtrl.Ins.fc_Kit[index];
                        MainLogoA.sprite = ResourceCtrl.Ins.fc_Kit[index + 1];
                        MainMenuCtrl.Ins.user.teamdata.homeshirt = ResourceCtrl.Ins.fc_Kit[index].name;
                        MainMenuCtrl.Ins.user.teamdata.awayshirt = ResourceCtrl.Ins.fc_Kit[index + 1].name;

                        gameObject.SetActive(false);

                        // The club menu is refreshed only after teamdata holds the new shirt
                        // names.
                        WindowsCtrl.Ins.submenu_myclub.SetImages();
                    }
                    else
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                    }
                });
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else {
            // A locked kit logs a shop event and buys item straight away through GOBuy.
            string name = "SendToShop_MyClube";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("type", "kit");
            Analytics.CustomEvent(name, dict);
            GOBuy();
            ButtonSound.PlaySound2();
        }
    }
    /// <summary>
    /// Matches only the listed home kit names; away names and any other value return false.
    /// </summary>
    public bool IsNationKit(string n) 
    {
        bool isNation = false;
        if (n == "ARG_H")
        {
            isNation = true;
        }
        else if (n == "ARG_H")
        {
            isNation = true;
        }
        else if (n == "AUS_H")
        {
            isNation = true;
        }
        else if (n == "BRZ_H")
        {
            isNation = true;
        }
        else if (n == "CAN_H")
        {
            isNation = true;
        }
        else if (n == "FRN_H")
        {
            isNation = true;
        }
        else if (n == "GER_H")
        {
            isNation = true;
        }
        else if (n == "IRI_H")
        {
            isNation = true;
        }
        else if (n == "ITA_H")
        {
            isNation = true;
        }
        else if (n == "POL_H")
        {
            isNation = true;
        }
        else if (n == "RUS_H")
        {
            isNation = true;
        }
        else if (n == "SER_H")
        {
            isNation = true;
        }
        else if (n == "USA_H")
        {
            isNation = true;
        }
        return isNation;
    }
    public void GOBuy()
    {
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject pram = new JsonObject();
        pram.Add("id", MainMenuCtrl.Ins.user.id);
        pram.Add("item", item.ToJson());
       
        // The gem change is sent as the negated cost, so a cost of 50 sends -50. The same value is
        // passed to AddTimingGEM on success.
        pram.Add("gem", item.cost*-1);
       
        BacktoryCloudcode.RunInBackground<string>("Buyed_One_Item", pram, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            // A successful call can still answer "gemneeded", so that body is checked before the
            // purchase is treated as done.
            if (backtoryResponse.Successful && backtoryResponse.Body == "gemneeded")
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.warning, gameObject, true);
            }
            else if (backtoryResponse.Successful)
            {
                One_Item_Buy b = new One_Item_Buy();
                b.sku = item.sku;
                b.id = item.id;
                // The purchase is recorded locally and Show runs again, so LockState sees it and
                // unlocks the kit.
                MainMenuCtrl.Ins.user.Buyed_One_Item.Add(b);
                Show();

                MainMenuCtrl.Ins.AddTimingGEM(item.cost * -1);
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
            }
        });
    }

    // Use this for initialization
    void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
