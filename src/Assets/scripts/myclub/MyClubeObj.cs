/*
 * Draws one selectable item tile in a club category list and handles selecting or buying it. Draw
 * takes the sprite at Index from SelNode.SelectList and compares its name with the team's current
 * id to pick the selected or normal background, with the tick shown only when selected. It then
 * looks up the price through ItemCostCtrl.FindItem and calls LockCheck, which decides the lock
 * from single-item purchases and bundle purchases. Click either opens a purchase question or calls
 * Change, which sends the new choice to "set_team_data". GOBuy sends the purchase to
 * "Buyed_One_Item", and message answers return through MsgCallback under the keys "buy" and
 * "neddeGEM".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using RestSharp;
using Backtory.Core.Public;
using MeldarioMultiLanguage;

public class MyClubeObj : MonoBehaviour {

   public Image Back;
   public Image Tick;
       public MeldarioMultiLanguageClient ItemName;

       public Text Cost;
       public Image Gem;

    public Image Ico; 

    /// <summary>
    /// The category and Index are stored by Draw so that Refresh, Change and LockCheck can work
    /// without arguments.
    /// </summary>
    myclubenode_type mytype;
    public int Index;

    /// <summary>
    /// This is replaced in every Draw by the price entry for this tile; Click, LockCheck and GOBuy
    /// all read it.
    /// </summary>
    OneItemCost item = new OneItemCost();
    public bool islock = false;

    /// <summary>
    /// This prefix is joined with the sprite name to form the localisation key for the item name.
    /// </summary>
    string BaceName = string.Empty;

    /// <summary>
    /// For kits only, this second image shows the sprite that follows the home kit in the list.
    /// </summary>
    public Image Ico2;

    /// <summary>
    /// Redraws with the stored type and index, for example after the team's selection has changed.
    /// </summary>
    public void Refresh()
    {
        Draw(mytype, Index);
    }
    public void Draw(myclubenode_type m,int index)
    {
        Index = index;
        mytype = m;
        if (mytype == myclubenode_type.stadiom)
        {
                   BaceName = "Arena";
                   // Selection is decided by the sprite name equalling the team's current id for
                   // the category.
                   if (WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index].name == MainMenuCtrl.Ins.user.teamdata.stadiumid)
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_select;
                   }
            else
            {
                Back.sprite = ResourceCtrl.Ins.MyClubObj_normal;
            }
        }
        else if (mytype == myclubenode_type.logo)
        {
                   BaceName = "Logo";
                   // logoid is numeric (Change parses it with int.Parse), so it is converted to a
                   // string to compare with the sprite name.
                   if (WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index].name == MainMenuCtrl.Ins.user.teamdata.logoid.ToString())
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_select;
                   }
                   else
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_normal;
                   }
               }
        else if (mytype == myclubenode_type.ball)
        {
                   // Balls use no prefix, so their name key is the bare sprite name.
                   BaceName = string.Empty;
                   if (WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index].name == MainMenuCtrl.Ins.user.teamdata.ballid)
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_select;
                   }
                   else
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_normal;
                   }
               }
        else if (mytype == myclubenode_type.balleffect)
        {
                   BaceName = "BallEffect";
                   if (WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index].name == MainMenuCtrl.Ins.user.teamdata.balleffect)
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_select;
                   }
                   else
                   {
                       Back.sprite = ResourceCtrl.Ins.MyClubObj_normal;
                   }

               }
        else if (mytype == myclubenode_type.kit)
        {
            BaceName = "KitClub";
            // A kit tile covers a pair of sprites, at Index and Index+1, but only the home shirt
            // decides whether it is selected.
            if (WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index].name == MainMenuCtrl.Ins.user.teamdata.homeshirt)
            {
                Back.sprite = ResourceCtrl.Ins.MyClubObj_select;
            }
            else
            {
                Back.sprite = ResourceCtrl.Ins.MyClubObj_normal;
            }
        }
        
        
               // The tick follows the background: any sprite other than the normal one counts as
               // selected.
               if (Back.sprite == ResourceCtrl.Ins.MyClubObj_normal)
                   { this.Tick.gameObject.SetActive(false); }
                   else { Tick.gameObject.SetActive(true); }
        
        // ALL stays as the SKU only when the type matched none of the branches below.
        ShopSKU sku = ShopSKU.ALL;
        if (mytype == myclubenode_type.stadiom) { sku = ShopSKU.Arena; }
        else if (mytype == myclubenode_type.ball) { sku = ShopSKU.Ball1; }
        else if (mytype == myclubenode_type.balleffect) { sku = ShopSKU.BallEffect; }
        else if (mytype == myclubenode_type.logo) { sku = ShopSKU.Logo; }
        else if (mytype == myclubenode_type.kit) { sku = ShopSKU.KitClub; }

        // The price entry is looked up by SKU and by the sprite name used as the item id.
        item = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(sku, WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index].name);

        Cost.text = item.cost.ToString();
                   Ico.sprite = WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index];

        if (mytype == myclubenode_type.kit)
        {
            // Index+1 is read here, so a kit tile's Index must leave at least one more entry after
            // it in SelectList.
            Ico2.sprite = WindowsCtrl.Ins.submenu_myclub.SelNode.SelectList[index + 1];
        }
        if (ItemName != null)
        {
            // Logos at Index 0 to 29 get a fixed label numbered Index+1 (Index 0 shows 1); all
            // other items use the localised key.
            if (mytype == myclubenode_type.logo && Index <= 29) { ItemName.GetComponent<Text>().text = "لوگو " + (Index+1).ToString(); }
            else
            {
                ItemName.Key = BaceName + Ico.sprite.name;
                ItemName.StartSync();
            }

        }
        // LockCheck must run after item has been set above, because it checks ownership of that
        // item.
        LockCheck();
      }

    public void LockCheck()
    {
        // A single-item purchase unlocks the tile; otherwise the category rules below can still
        // unlock it.
        bool buyed = MainMenuCtrl.Ins.user.IsBuy_On_Item(item);
        islock = !buyed;

        if (islock)
        {
            #region Special for default islock Data
            // Stadium at Index 0 is free, and later stadiums need the Arena or ALL bundle.
            if (mytype == myclubenode_type.stadiom)
            {
                if (Index >= 1)
                {
                    if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Arena.ToString()) ||
                        MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                    {
                        islock = false;
                    }
                    else
                    {
                        islock = true;
                    }
                }
                    else {islock = false; }
            }
            else if (mytype == myclubenode_type.logo)
            {
                // The first 30 logos (Index 0 to 29) are free; from Index 30 on, the Logo or ALL
                // bundle is needed.
                if (Index >= 30)
                {
                    if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Logo.ToString()) ||
                        MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                    {
                        islock = false;
                    }
                    else
                    {
                        islock = true;
                    }
                }
                else { islock = false; }
            }
            else if (mytype == myclubenode_type.ball)
            {
                // As with stadiums, only the first ball is free.
                if (Index >= 1)
                {
                    if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Ball1.ToString()) ||
                        MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                    {
                        islock = false;
                    }
                    else
                    {
                        islock = true;
                    }
                }
                else { islock = false; }
            }
            else if (mytype == myclubenode_type.balleffect)
            {
                if (Index >= 1)
                {

                    if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.BallEffect.ToString()) ||
                        MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                    {
                        islock = false;
                    }
                    else
                    {
                        islock = true;
                    }
                }
                else { islock = false; }
            }
            else if (mytype == myclubenode_type.kit)
            {
                // Kits have no free index, so only a KitClub or ALL bundle unlocks them here.
                if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.KitClub.ToString()) ||
                    MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
                {
                    islock = false;
                }
                else
                {
                    islock = true;
                }
            }
            #endregion
        }

        // Gem and price are shown only on locked tiles, which is also what Click uses to choose
        // buying over selecting.
        if (islock)
        {
            Gem.gameObject.SetActive(true);
            Cost.gameObject.SetActive(true);
        }
        else
        {
            Gem.gameObject.SetActive(false);
            Cost.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This receives answers from message boxes opened with this gameObject, and both branches need
    /// a positive answer.
    /// </summary>
    public void MsgCallback(MsgResult Res)
    {
        if (Res.Result && Res.Key == "buy")
        {
            GOBuy();
        }
        if (Res.Result && Res.Key == "neddeGEM")
        {
            WindowsCtrl.Ins.GoShopGem();
        }

    }


    public void Click()
    {
        if (islock)
        {
            // Having exactly enough gems is enough; for example, 10 gems against a cost of 10
            // leads to the buy question.
            if (MainMenuCtrl.Ins.user.gem < item.cost)
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject, true);
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("buy", "مایلید این گزینه فعال شود؟", MsgBoxType.question, this.gameObject, true);
            }
        }
        else
        {
            Change();
        }
    }

    /// <summary>
    /// Sends the tapped item as the team's new choice; the sprite name is the id, and targettype
    /// holds the current id to compare with it.
    /// </summary>
    public void Change()
    {
        string targettype=string.Empty;
        string taretid = Ico.sprite.name;
        
        
        // No branch sets targettype for kits, so it stays empty and the request goes out whenever
        // the sprite name is not empty.
        if (mytype == myclubenode_type.stadiom) { targettype = MainMenuCtrl.Ins.user.teamdata.stadiumid; }
        else if (mytype == myclubenode_type.ball) { targettype = MainMenuCtrl.Ins.user.teamdata.ballid; }
        else if (mytype == myclubenode_type.balleffect) { targettype = MainMenuCtrl.Ins.user.teamdata.balleffect; }
        else if (mytype == myclubenode_type.logo) { targettype = MainMenuCtrl.Ins.user.teamdata.logoid.ToString(); }

        // An item that is already selected sends no request.
        if (targettype != taretid)
        {
            WindowsCtrl.Ins.loading.StartLoading();
            RestSharp.JsonObject Params = new RestSharp.JsonObject();
            Params.Add("id", MainMenuCtrl.Ins.user.id);
            if (mytype == myclubenode_type.stadiom)
            {
                Params.Add("stadiumid", taretid);
            }
            else if (mytype == myclubenode_type.ball)
            {
                Params.Add("ballid", taretid);
            }
            else if (mytype == myclubenode_type.balleffect)
            {
                Params.Add("balleffect", taretid);
            }
            else if (mytype == myclubenode_type.logo)
            {
                Params.Add("logoid", taretid);
            }
            else if (mytype == myclubenode_type.kit)
            {
                // Kits send home and away names from ResourceCtrl.fc_Kit at Index and Index+1, not
                // from the sprite.
                Params.Add("homeshirt", ResourceCtrl.Ins.fc_Kit[Index].name);
                Params.Add("awayshirt", ResourceCtrl.Ins.fc_Kit[Index+1].name);
            }
            BacktoryCloudcode.RunInBackground<string>("set_team_data", Params, (IBacktoryResponse<string> backtoryResponse) =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    if (mytype == myclubenode_type.stadiom)
                    {
                        // Local team data changes only after the server reports success, then that
                        // category's node is re-initialised.
                        MainMenuCtrl.Ins.user.teamdata.stadiumid = taretid;
                        WindowsCtrl.Ins.submenu_myclub.Arena.Init(myclubenode_type.stadiom);

                        MainMenuCtrl.Ins.applay_achievement(new System.Collections.Generic.List<Send_Achievement>()
            {
                new Send_Achievement (Achievementvar.cheng_arena,1)
            });

                    }
                    else if (mytype == myclubenode_type.ball)
                    {
                        MainMenuCtrl.Ins.user.teamdata.ballid = taretid;
                        WindowsCtrl.Ins.submenu_myclub.Ball.Init(myclubenode_type.ball);
                    }
                    else if (mytype == myclubenode_type.balleffect)
                    {
                        MainMenuCtrl.Ins.user.teamdata.balleffect = taretid;
                        WindowsCtrl.Ins.submenu_myclub.BallEffect.Init(myclubenode_type.balleffect);
                    }
                    else if (mytype == myclubenode_type.logo)
                    {
                        // Logo sprite names must be integers here, because the id is stored as an
                        // int.
                        MainMenuCtrl.Ins.user.teamdata.logoid = int.Parse(taretid);
                        MainMenuCtrl.Ins.MyClub.refreshlogo();
                        WindowsCtrl.Ins.submenu_myclub.Logo.Init(myclubenode_type.logo);
                        MainMenuCtrl.Ins.RefreshMainLogo();
                    }
                    else if (mytype == myclubenode_type.kit)
                    {
                        MainMenuCtrl.Ins.user.teamdata.homeshirt = ResourceCtrl.Ins.fc_Kit[Index].name;
                        MainMenuCtrl.Ins.user.teamdata.awayshirt = ResourceCtrl.Ins.fc_Kit[Index+1].name;
                        WindowsCtrl.Ins.submenu_myclub.SetImages();
                        
                    }
                    // The list is redrawn so the tick moves to the newly chosen item.
                    WindowsCtrl.Ins.submenu_myclub.SelNode.Refresh();

                    // The pre-match panel is refreshed only when it is currently active in the
                    // hierarchy.
                    if (MainMenuCtrl.Ins.Pre_Match.gameObject.activeInHierarchy)
                    {
                        MainMenuCtrl.Ins.Pre_Match.refresh();

                        if (mytype == myclubenode_type.kit)
                        {
                            MainMenuCtrl.Ins.Pre_Match.UpdateKit(ResourceCtrl.Ins.fc_Kit[Index].name,
                                ResourceCtrl.Ins.fc_Kit[Index + 1].name);
                        }
                    }


                }
                else
                {
                    // An empty key matches neither branch of MsgCallback, so answering this
                    // message does nothing.
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.question, this.gameObject, true);

                }
            });
        }
    }
    /// <summary>
    /// Buys the current item with gems: the gem field is the negative cost, so a cost of 50 sends
    /// -50.
    /// </summary>
    public void GOBuy()
    {
        WindowsCtrl.Ins.loading.StartLoading();

        RestSharp.JsonObject Params = new RestSharp.JsonObject();
        Params.Add("id", MainMenuCtrl.Ins.user.id);
        Params.Add("item", item.ToJson());
        Params.Add("gem", item.cost*-1);

        Backtory.Core.Public.BacktoryCloudcode.RunInBackground<string>("Buyed_One_Item", Params, (Backtory.Core.Public.IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                // A "gemneeded" body comes back as a successful response, yet it means the
                // purchase was refused for lack of gems.
                if (backtoryResponse.Body == "gemneeded")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject, true);
                }
                else
                {
                    Analytics.CustomEvent("BuyMyClubItem", new System.Collections.Generic.Dictionary<string, object>
  {
    { "type", item.sku+"_"+item.id }
  });
                    One_Item_Buy one = new One_Item_Buy();
                    
                    one.sku = item.sku;
                    one.id = item.id;
                    // Recording the purchase locally before LockCheck lets the tile be
                    // re-evaluated without reloading user data.
                    MainMenuCtrl.Ins.user.Buyed_One_Item.Add(one);
                    LockCheck();
                    // The local gem count is lowered by the cost, the same value sent in Params.
                    MainMenuCtrl.Ins.AddTimingGEM(item.cost * -1);
                }
            }
        });

    }


}
