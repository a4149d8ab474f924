/*
 * Sends shop purchases to Backtory cloud code functions and applies their results to the local
 * user. Coin purchases and shop-point goods are checked against the local gem or shop-point
 * balance before the request is sent. Gem packs and cash goods arrive with a market purchase token
 * and are sent directly. Each server callback ends the loading indicator started by the caller.
 * When a token-bearing request fails, its body is kept in Metadata with a Key naming the method,
 * and the retry popup's callback replays that same request.
 */
using UnityEngine;
using RestSharp;
using Backtory.Core.Public;
using System;
using UnityEngine.Analytics;
using System.Collections.Generic;
using SimpleJSON;

public class BuyCtrl : MonoBehaviour
{
    public GameObject msgnotapp;
    /// <summary>
    /// Set in Start to the live instance; other scripts reach the purchase methods through it.
    /// </summary>
    public static BuyCtrl INS;

    /// <summary>
    /// Copy of the last failed token-bearing request body, read back by Msg_NotApplaCallBack to
    /// resend the same sku, token and amounts.
    /// </summary>
    private JSONNode Metadata;
    /// <summary>
    /// Names the method whose request failed last, ApplayGEM or ApplayGoods; any other value makes
    /// the retry callback do nothing.
    /// </summary>
    private string  Key;
    /// <summary>
    /// Market purchase token of the most recent gem or goods request, written into the support mail
    /// body.
    /// </summary>
    public string lastToken;

    void Start()
    {
        INS = this;
    }
    void Update()
    {

    }

    /// <summary>
    /// Retry handler for the msgnotapp popup: it restarts loading and repeats the failed call with
    /// the saved values. If the retry fails again, Key and Metadata are overwritten and the popup
    /// is shown anew.
    /// </summary>
    public void Msg_NotApplaCallBack()
    {
        if (Key == "ApplayGEM")
        {
            WindowsCtrl.Ins.loading.StartLoading();
            // Only the gem body carries count, which is why the goods branch below reads no count.
            ApplayGEM(Metadata["sku"].Value, Metadata["token"].Value, Metadata["count"].AsInt, Metadata["price"].AsInt, Metadata["shopPoint"].AsInt);
        }
        else
        {
            if (Key == "ApplayGoods")
            {
                WindowsCtrl.Ins.loading.StartLoading();
                ApplayGoods(Metadata["sku"].Value, Metadata["token"].Value, Metadata["price"].AsInt, Metadata["shopPoint"].AsInt);
            }
        }
    }

    /// <summary>
    /// Only a positive answer to the neddeGEM question leads anywhere, to the gem shop; other keys
    /// and negative answers are ignored.
    /// </summary>
    public void MsgCallback(MsgResult Res)
    {
        if (Res.Result == true)
        {
            if (Res.Key == "neddeGEM")
            {
                WindowsCtrl.Ins.GoShopGem();
            }

        }
    }

    /// <summary>
    /// Spends gems for coins. The local check skips the call when the balance is short. The server
    /// can still answer GemNeed if its balance differs. Both cases show the same question keyed
    /// neddeGEM, so that MsgCallback can open the gem shop.
    /// </summary>
    public void ApplayCOIN(string SK, int count, int price, int shopPoint)
    {
        // Example: with 50 gems and price 40 the request is sent; with price 60 loading ends at
        // once and the gem question is shown.
        if (MainMenuCtrl.Ins.user.gem >= price)
        {
            JsonObject b = new JsonObject();
            b.Add("id", MainMenuCtrl.Ins.user.id);
            b.Add("sku", SK.ToString());
            b.Add("count", count);
            b.Add("price", price);
            b.Add("shopPoint", shopPoint);
            BacktoryCloudcode.RunInBackground<string>("Applay_Coin_Buy", b, backtoryResponse =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    if (backtoryResponse.Body == "GemNeed")
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM",
                                                              MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"),
                                                             MsgBoxType.question,
                                                           gameObject, true);
                    }
                    else
                    {
                        // The price is reported as a decimal parsed from its own string, so 40
                        // becomes 40m, with currency code IRR.
                        Analytics.Transaction(SK, decimal.Parse(price.ToString()), "IRR");
                        Analytics.CustomEvent("ShopItem_completbuy"  , new Dictionary<string, object>
                        {
                            { "Type",SK.ToString() },
   
                        });

                        JSONNode Data = JSONNode.Parse(backtoryResponse.Body);
                        // Local balances change only after the server accepts. Example: count 1000
                        // and price 40 add 1000 coins and subtract 40 gems.
                        MainMenuCtrl.Ins.AddTimingCoin(count);
                        MainMenuCtrl.Ins.AddTimingGEM(price * -1);
                    }
                }
                else
                {
                    // A failed coin request is not kept for retry as the token-bearing ones are;
                    // only a network warning is shown.
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
                                                        MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"),
                                                        MsgBoxType.warning,
                                                        gameObject, true);
                }
            });
        }
        else
        {
            WindowsCtrl.Ins.loading.End();
            WindowsCtrl.Ins.msgctrl.ShowMessage("neddeGEM",
                                                              MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_gem_nedded"),
                                                              MsgBoxType.question,
                                                              gameObject, true);
        }

    }
    /// <summary>
    /// Credits a paid gem pack after the market purchase has been consumed. No local balance check
    /// is done here, and the request carries the market token.
    /// </summary>
    public void ApplayGEM(string SK, string token, int count, int price, int shopPoint)
    {
        // Stored before the call, so the support mail has the token even when the request fails.
        lastToken = token;
        JsonObject b = new JsonObject();
        b.Add("id", MainMenuCtrl.Ins.user.id);
        b.Add("sku", SK.ToString());
        b.Add("count", count);
        b.Add("price", price);
        b.Add("token", token);
        b.Add("shopPoint", shopPoint);
        BacktoryCloudcode.RunInBackground<string>("Applay_Gem_Buy", b, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                Analytics.Transaction(SK, decimal.Parse(price.ToString()), "IRR");
                Analytics.CustomEvent("ShopItem_completbuy"  , new Dictionary<string, object>
                        {
                            { "Type",SK.ToString() },
                           
                        });
                JSONNode Data = JSONNode.Parse(backtoryResponse.Body);
                // Adds count gems locally only once the server accepts.
                MainMenuCtrl.Ins.AddTimingGEM(count);
            }
            else
            {
                // Saving the body and Key lets Msg_NotApplaCallBack resend this exact request from
                // the popup.
                Key = "ApplayGEM";
                Metadata = JSONNode.Parse(b.ToString());
                msgnotapp.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Registers a one-time goods item paid in cash. The flow matches ApplayGEM, but no count is
    /// sent, and success records the sku as bought.
    /// </summary>
    public void ApplayGoods(string SK, string token, int price, int shopPoint)
    {
        lastToken = token;
        JsonObject b = new JsonObject();
        b.Add("id", MainMenuCtrl.Ins.user.id);
        b.Add("sku", SK.ToString());
        b.Add("price", price);
        b.Add("token", token);
        b.Add("shopPoint", shopPoint);
        BacktoryCloudcode.RunInBackground<string>("Applay_Goods_Buy", b, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                Analytics.Transaction(SK, decimal.Parse(price.ToString()), "IRR");
                Analytics.CustomEvent("ShopItem_completbuy"  , new Dictionary<string, object>
                        {
                            { "Type",SK.ToString() },
                        });
                // Adding the sku and rechecking the shop lets ShopItem.CheckLook lock the item
                // that is now owned.
                MainMenuCtrl.Ins.user.buy_goods.Add(SK);
                WindowsCtrl.Ins.sunmenushop.ReCheckLook();
            }
            else
            {
                Key = "ApplayGoods";
                Metadata = JSONNode.Parse(b.ToString());
                msgnotapp.gameObject.SetActive(true);
            }
        });
    }
    /// <summary>
    /// Buys goods with shop points. A short local balance and a ShopPointNeed answer from the
    /// server both show the same warning; success records the sku as bought.
    /// </summary>
    public void Applay_Shop_Point_Goods(string SK, string token, int price)
    {
        // Example: with 30 shop points and price 30 the request goes out, because the check is
        // greater-or-equal.
        if (MainMenuCtrl.Ins.user.shop_point >= price)
        {
            JsonObject b = new JsonObject();
            b.Add("id", MainMenuCtrl.Ins.user.id);
            b.Add("sku", SK.ToString());
            b.Add("price", price);
            b.Add("token", token);
            BacktoryCloudcode.RunInBackground<string>("Applay_shop_point_Buy", b, backtoryResponse =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    if (backtoryResponse.Body == "ShopPointNeed")
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
                                          MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_shoppoint_nedded"),
                                         MsgBoxType.warning,
                                       gameObject, true);
                    }
                    else
                    {
                        Analytics.Transaction(SK, decimal.Parse(price.ToString()), "IRR");
                        Analytics.CustomEvent("ShopItem_completbuy"  , new Dictionary<string, object>
                        {
                            { "Type",SK.ToString() },
                          
                        });
                        MainMenuCtrl.Ins.user.buy_goods.Add(SK);
                        WindowsCtrl.Ins.sunmenushop.ReCheckLook();
                    }
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
                                                        MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"),
                                                        MsgBoxType.warning,
                                                        gameObject, true);
                }
            });
        }
        else
        {
            WindowsCtrl.Ins.loading.End();
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty,
                                              MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_shoppoint_nedded"),
                                             MsgBoxType.warning,
                                           gameObject, true);
        }
    }

    /// <summary>
    /// Builds a support mail carrying the Backtory user id and lastToken, and hands it to the first
    /// CafeIntent found in the scene.
    /// </summary>
    public void SendSupportMail()
    {
        string subject = "مشکل در پرداخت";
        string body = "userid:" + BacktoryUser.CurrentUser.UserId + "       token:" + lastToken + "   " + Environment.NewLine;
        body += "لطفا اطلاعات را تغییر ندید";

        FindObjectOfType<CafeIntent>().SendSupportEmail(mailId: "support@game-studio.example", subject: subject, body: body);
    }
}
