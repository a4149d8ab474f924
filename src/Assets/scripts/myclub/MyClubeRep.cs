/*
 * Offers a one-off gem purchase of the REP item with id "1" on the club screen. Init hides this
 * panel when the item was bought on its own or through the REP or ALL bundle; otherwise it shows
 * the panel with the gem price. Click asks the user, MsgCallback routes the answer, and GOBuy
 * calls "Buyed_One_Item" with the negative cost, then records the purchase locally.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using RestSharp;
using Backtory.Core.Public;
using MeldarioMultiLanguage;

public class MyClubeRep : MonoBehaviour {

    /// <summary>
    /// This is set only in Init, so Click and GOBuy depend on Init having run first.
    /// </summary>
    OneItemCost item;
    public Text txt;

    public void Init()
    {
        item = MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.REP, "1");
        bool buyed = MainMenuCtrl.Ins.user.IsBuy_On_Item(item);
        if (buyed)
        {
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Bundle ownership hides the panel even when the single item was never bought.
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.REP.ToString())
                   || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
            {
                this.gameObject.SetActive(false);
                return;
            }
        }
            // This is reached only when neither the item nor a bundle that covers it is owned.
            this.gameObject.SetActive(true);
            txt.text = item.cost.ToString();
      

    }
    public void Click()
    {
        // Having exactly enough gems is enough to get the buy question.
        if (MainMenuCtrl.Ins.user.gem < item.cost)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject, true);
        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("buy", "آیا مایلید گزارشگر فعال بشه؟", MsgBoxType.question, this.gameObject, true);
        }
    }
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
    /// <summary>
    /// The gem field is the negative of the cost, so a cost of 20 sends -20.
    /// </summary>
    public void GOBuy()
    {
        WindowsCtrl.Ins.loading.StartLoading();

        RestSharp.JsonObject Params = new RestSharp.JsonObject();
        Params.Add("id", MainMenuCtrl.Ins.user.id);
        Params.Add("item", item.ToJson());
        Params.Add("gem", item.cost * -1);

        Backtory.Core.Public.BacktoryCloudcode.RunInBackground<string>("Buyed_One_Item", Params, (Backtory.Core.Public.IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                // A successful response whose body is "gemneeded" means the purchase was refused
                // for lack of gems.
                if (backtoryResponse.Body == "gemneeded")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"), MsgBoxType.question, this.gameObject, true);
                }
                else
                {
                    One_Item_Buy one = new One_Item_Buy();
                    one.sku = item.sku;
                    one.id = item.id;

                    Analytics.CustomEvent("BuyMyClubItem", new System.Collections.Generic.Dictionary<string, object>
  {
    { "type", item.sku + "_" + item.id }
  });


                    // Records the purchase, lowers the local gems by the cost, and redraws the
                    // club screen images.
                    MainMenuCtrl.Ins.user.Buyed_One_Item.Add(one);
                    MainMenuCtrl.Ins.AddTimingGEM(item.cost * -1);
                    WindowsCtrl.Ins.submenu_myclub.SetImages();

                }
            }
            else
            {
                // The key "GetData" matches neither branch of MsgCallback, so answering this
                // message triggers nothing.
                WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, false);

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
