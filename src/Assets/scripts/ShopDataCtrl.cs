/*
 * Holds shop item definitions and routes shop button presses to the right payment path. ShopData
 * is filled from JSON by init_with_json. buy_Listener.BUY sends coin packs and shop-point goods
 * straight to BuyCtrl, using prices from the server's item table. Every other SKU goes to a
 * Backtory secure market purchase. A successful or already-owned purchase is then consumed, and
 * OnConsumptionFinished hands its token to BuyCtrl to credit the user.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Analytics;
using System.Collections.Generic;


[System.Serializable]
public class ShopData
{
    public string SKU;
    public int Count;
    public int Price;
    public int ShopPoint;
    /// <summary>
    /// Reads SKU, Count, Price and ShopPoint by these exact key names, so the JSON keys must match
    /// in case.
    /// </summary>
    public void init_with_json(SimpleJSON.JSONNode s)
    {
        this.SKU = s["SKU"].Value;
        this.Count = s["Count"].AsInt;
        this.Price = s["Price"].AsInt;
        this.ShopPoint = s["ShopPoint"].AsInt;
    }
}

public class buy_Listener : MonoBehaviour, Backtory.InAppPurchase.Public.IBacktoryIapListener
{
	/// <summary>
	/// Result codes compared with IapResult.ResultCode in OnPurchaseFinished.
	/// </summary>
	const int ResultOk = 0;
	const int ResultUserCanceled = 6;
	const int ResultItemAlreadyOwned = 7;
	const int ResultVerificationFailed = 8;

	public static buy_Listener INS;
	private Backtory.InAppPurchase.Public.BacktoryIap backtoryIap;

	/// <summary>
	/// Creates the Backtory IAP client with this object as listener, so the On...Finished callbacks
	/// below arrive here.
	/// </summary>
	public void Start()
	{

		INS = this;

		string publicKey = "<market-public-key>";
		backtoryIap = new Backtory.InAppPurchase.Public.BacktoryIap(
			publicKey: publicKey,
			listener: this,
			appMarketPackage: "ir.Meldario.VALRIVIK2018");
	}

	/// <summary>
	/// Coins and shop-point goods never reach the market. Everything else, gem packs and cash goods
	/// included, goes through SecurePurchase with empty extra strings.
	/// </summary>
	public void BUY(ShopSKU SKU)
	{
		if (SKU == ShopSKU.Coin1 ||
			SKU == ShopSKU.Coin2 ||
			SKU == ShopSKU.Coin3 ||
			SKU == ShopSKU.Coin4)
		{
			ShopData shopD = MainMenuCtrl.Ins.server.GETShopITemp(SKU.ToString());
			BuyCtrl.INS.ApplayCOIN(shopD.SKU, shopD.Count, shopD.Price, shopD.ShopPoint);
		}
		else
		if (SKU == ShopSKU.ShopPint_Ball1 ||
				SKU == ShopSKU.ShopPint_Ball2 ||
				SKU == ShopSKU.ShopPint_Kit1 ||
				SKU == ShopSKU.ShopPint_Kit2 ||
				SKU == ShopSKU.ShopPint_Logo1 ||
				SKU == ShopSKU.ShopPint_Logo2 ||
				SKU == ShopSKU.ShopPint_Partical1)
		{
			ShopData shopD = MainMenuCtrl.Ins.server.GETShopITemp(SKU.ToString());
			// An empty token is passed because no market purchase stands behind a shop-point buy.
			BuyCtrl.INS.Applay_Shop_Point_Goods(SKU.ToString(), string.Empty, shopD.Price);
		}
		else
		{
			this.backtoryIap.SecurePurchase(SKU.ToString(), string.Empty, string.Empty);
		}
	}

	public void OnGetSkuDetailsFinished(Backtory.InAppPurchase.Public.IapResult result, System.Collections.Generic.IList<Backtory.InAppPurchase.Public.SkuDetails> skuDetailsList)
	{
	}

	public void OnGetPurchasesFinished(Backtory.InAppPurchase.Public.IapResult result, System.Collections.Generic.IList<string> ownedSkus, string continuationToken)
	{
	}



	/// <summary>
	/// An already-owned item is handled like a success and consumed, so a purchase that was never
	/// consumed can still be credited. Loading is left on in that branch until BuyCtrl's callback
	/// ends it.
	/// </summary>
	public void OnPurchaseFinished(Backtory.InAppPurchase.Public.IapResult result, Backtory.InAppPurchase.Public.Purchase purchase, string webhookMessage)
	{
		string SKU = purchase.ProductId;
		if (result.ResultCode == ResultOk || result.ResultCode == ResultItemAlreadyOwned)
		{
			string purchaseToken = purchase.PurchaseToken;



			// Consuming leads to OnConsumptionFinished, which is the step that credits the user.
			this.backtoryIap.SecureConsume(
			   SKU,
			   purchaseToken,
			   "<webhook-metaData>");
		}
		else
		if (result.ResultCode == ResultVerificationFailed)
		{

			WindowsCtrl.Ins.loading.End();
			WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
												MeldarioMultiLanguage.INS.LanguageCenter.GetKey("NotValidPurches"),
											   MsgBoxType.warning,
											 this.gameObject, true);
			Analytics.CustomEvent("ShopItem_NOT_VERIFIED"  , new Dictionary<string, object>
			{
				{ "Type",SKU.ToString() },
				
			});
		}
		else
		if (result.ResultCode == ResultUserCanceled)
		{
			WindowsCtrl.Ins.loading.End();
			WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
												"فرایند خرید توسط شما لغو شد",
											   MsgBoxType.info,
											 this.gameObject, true);
		}
		else
		{
			WindowsCtrl.Ins.loading.End();
			WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
												MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"),
											   MsgBoxType.info,
											 this.gameObject, true);
		}

	}
	/// <summary>
	/// Credits a consumed purchase using the server's item table. The product id must be a ShopSKU
	/// name, since Enum.Parse throws otherwise. SKUs outside both groups are not credited.
	/// </summary>
	public void OnConsumptionFinished(Backtory.InAppPurchase.Public.IapResult result, string s, string purchaseToken, string webhookMessage)
	{
		ShopData shopD = MainMenuCtrl.Ins.server.GETShopITemp(s);
		ShopSKU SKU = (ShopSKU)System.Enum.Parse(typeof(ShopSKU), s);
		if (SKU == ShopSKU.Gem1 ||
			SKU == ShopSKU.Gem2 ||
			SKU == ShopSKU.Gem3 ||
			SKU == ShopSKU.Gem4 ||
			SKU == ShopSKU.Gem5 ||
			SKU == ShopSKU.Gem6)
		{
			BuyCtrl.INS.ApplayGEM(SKU.ToString(), purchaseToken, shopD.Count, shopD.Price, shopD.ShopPoint);
		}
		else
		if (SKU == ShopSKU.Arena ||
			SKU == ShopSKU.Ball1 ||
			SKU == ShopSKU.REP ||
			SKU == ShopSKU.KitClub ||
			SKU == ShopSKU.Logo ||
			SKU == ShopSKU.BallEffect ||
			SKU == ShopSKU.ALL)
		{
			BuyCtrl.INS.ApplayGoods(SKU.ToString(), purchaseToken, shopD.Price, shopD.ShopPoint);
		}

	}

	/// <summary>
	/// Subscriptions are handled only by ending the loading indicator.
	/// </summary>
	public void OnSubscriptionFinished(Backtory.InAppPurchase.Public.IapResult result, Backtory.InAppPurchase.Public.Purchase purchase, string webhookMessage)
	{
		WindowsCtrl.Ins.loading.End();
	}





   
}
