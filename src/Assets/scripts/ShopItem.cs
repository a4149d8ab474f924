/*
 * Runs one shop entry in the UI. Draw fills price, icon, shop-point bonus and either a count or a
 * localized name from Shopdata. CheckLook shows a lock image over one-time items the user already
 * owns. OnClick starts loading and passes the SKU to buy_Listener.BUY unless the item is locked.
 * IsCashBuy marks gem packs and cash goods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;


public class ShopItem : MonoBehaviour
{
	public ShopData Shopdata;
	public ShopSKU SKU;
	public Image Ico;
	public Text Count;
	public Text Price;
	public Text shoppoint;
	public MeldarioMultiLanguageClient Count_multi;
	public bool OnePurchase;
	public bool InAllPack;

	bool IsLock;
	public Image LocPic;

	public bool IsCashBuy()
	{
		bool IsCash = false;
		if (SKU == ShopSKU.Gem1 ||
			SKU == ShopSKU.Gem2 ||
			SKU == ShopSKU.Gem3 ||
			SKU == ShopSKU.Gem4 ||
			SKU == ShopSKU.Gem5 ||
			SKU == ShopSKU.Gem6)
		{
			IsCash = true;
		}
		if (SKU == ShopSKU.Arena ||
			SKU == ShopSKU.Ball1 ||
			SKU == ShopSKU.REP ||
			SKU == ShopSKU.KitClub ||
			SKU == ShopSKU.Logo ||
			SKU == ShopSKU.BallEffect ||
			SKU == ShopSKU.ALL)
		{

			IsCash = true;
		}

		return IsCash;
	}

	public void Draw()
	{
		string PricePrefix = String.Empty;
		if (IsCashBuy())
		{
			PricePrefix = " " + MeldarioMultiLanguage.INS.LanguageCenter.GetKey("cash_price_unit") + " ";
		}
		// Example: a cash item priced 120000 shows the localized unit, then 120,000. This custom
		// format prints nothing for zero.
		this.Price.text = PricePrefix + Shopdata.Price.ToString("###,###,###");
		this.Ico.sprite = ResourceCtrl.Ins.GetShopImage(Shopdata.SKU);
		if (this.shoppoint != null)
		{
			this.shoppoint.text = "+" + Shopdata.ShopPoint.ToString("###,###,###");
		}
		if (SKU == ShopSKU.Arena ||
			SKU == ShopSKU.Ball1 ||
			SKU == ShopSKU.REP ||
			SKU == ShopSKU.KitClub ||
			SKU == ShopSKU.Logo ||
			SKU == ShopSKU.BallEffect ||
			SKU == ShopSKU.ALL)
		{
			// Goods show a localized name looked up under a SHOP_SKU_ key instead of a count.
			Count_multi.Key = "SHOP_SKU_" + SKU;

		}
		else
			if (SKU == ShopSKU.ShopPint_Ball1 || SKU == ShopSKU.ShopPint_Ball2 || SKU == ShopSKU.ShopPint_Kit1 || SKU == ShopSKU.ShopPint_Kit2 || SKU == ShopSKU.ShopPint_Logo1 || SKU == ShopSKU.ShopPint_Partical1)
		{
			Count_multi.Key = "SHOP_SKU_" + SKU;
		}
		else
		{

			Count_multi.Key = string.Empty;
			this.Count.text = Shopdata.Count.ToString("###,###,###");

		}
		Count_multi.StartSync();
		CheckLook();
	}

	/// <summary>
	/// IsLock is set only for OnePurchase items: either owned directly, or covered by an owned ALL
	/// pack when InAllPack is set.
	/// </summary>
	public void CheckLook()
	{
		IsLock = false;
		if (OnePurchase == true)
		{
			if (MainMenuCtrl.Ins.user.IsBuyGoods(SKU.ToString()) == true)
			{
				IsLock = true;
			}
			if (InAllPack == true)
			{
				if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()) == true)
				{
					IsLock = true;
				}
			}
		}

		if (IsLock == true)
		{
			LocPic.gameObject.SetActive(true);
		}
		else
		{
			LocPic.gameObject.SetActive(false);
		}
	}
	public void OnClick()
	{
		WindowsCtrl.Ins.loading.StartLoading();
		// A locked item only ends loading and shows a warning box.
		if (IsLock == false)
		{
			buy_Listener.INS.BUY(SKU);

			Analytics.CustomEvent("ShopItem_OnClick"  , new Dictionary<string, object>
        {
            { "Type",SKU.ToString() },
           
        });
		}
		else
		{
			WindowsCtrl.Ins.loading.End();
			WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, string.Empty, MsgBoxType.warning, this.gameObject, true);

		}
	}



}
