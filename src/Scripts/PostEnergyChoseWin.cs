/*
 * Runs the random energy-pack draw window. The player picks a card type, and INITRAND checks coins
 * and deals the RandPackObj cards a shuffled set of rewards. A single pick through SelRandome
 * sends the purchase to cloud code, which returns the new energy count. validcoiunt counts the
 * picks left: INITRAND sets it to 1, each pick uses one, Reset sets it to 0 and a finished advert
 * adds one at zero cost. After a result is shown, a timed Reset returns the window to the type
 * choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;
using RestSharp;
using Backtory.Core.Public;

public class PostEnergyChoseWin : MonoBehaviour {

    // متن راهنمایی پایین صفحه برای انتخاب یکی از پک های تصادفی

    public  Text     help;

    // آرایه ای از پک های تصادفی

    public RandPackObj[] MyPack;

    public Text Bronz_ecost;
    public Text Silvr_ecost;
    public Text Gold_ecost;
    public Text Elite_ecost;

    /// <summary>
    /// Price and shop points of the type being drawn, kept from INITRAND until the pick is sent.
    /// </summary>
    private int cost;
    private int shopPoint;

    // تعدادی که کاربر می تواند یکی از پک ها را انتخاب نماید در این حالت روی صفحه فعال می گردد

    public int validcoiunt;

    // دکمه هایی که برای بجست و جوی پک مورد نظر استفاده می گردند

    public Button[] btns;


    public List<LevelUp_EnergyPack> Packs = new List<LevelUp_EnergyPack>();

    /// <summary>
    /// Shows the current price of each type, clears any draw in progress and redraws the energy
    /// packs.
    /// </summary>
    public void DRAW()
    {
       
        Bronz_ecost.text  = MainMenuCtrl.Ins.server.GetPack(CardType.Bronze).cost.ToString();
        Silvr_ecost.text  = MainMenuCtrl.Ins.server.GetPack(CardType.Silver).cost.ToString();
        Gold_ecost.text   = MainMenuCtrl.Ins.server.GetPack(CardType.Gold).cost.ToString();
        Elite_ecost.text  = MainMenuCtrl.Ins.server.GetPack(CardType.Elite).cost.ToString();
        Reset();
        help.text = "یک نوع را انتخاب کنید"; 
        for (int i = 0; i < Packs.Count; i++)
        {
            Packs[i].draw();
        }
    }



    public void GoBronze()
    {
        // A type tap while a pick is still pending resets the window instead of starting a new
        // draw; the four Go methods share this rule.
        if(validcoiunt<=0)
        {
           INITRAND(CardType.Bronze); 
        }
        else
        {
            Reset();
        }
    }
    public void GoSilver()
    {
        if (validcoiunt <= 0)
        {
            INITRAND(CardType.Silver); 
        }
        else
        {
            Reset();
        }
    }

    public void GoGold()
    {
        if (validcoiunt <= 0)
        {
            INITRAND(CardType.Gold); 
        }
        else
        {
            Reset();
        }
    }

    public void GoElite()
    {
        if (validcoiunt <= 0)
        {
            INITRAND(CardType.Elite); 
        }
        else
        {
            Reset();
        }
    }


    public void INITRAND(CardType t)
    {
        help.text = "با انتخاب یکی از کارت های زیر شانش خودتو محک بزن";

        // دریافت اطلاعات مربوط به نوع افزایش داده شده

        var PackData = MainMenuCtrl.Ins.server.GetPack(t);

        // چک کردن میزان موجودی کاربر برای دریافت افزایش داده شده

        if (MainMenuCtrl.Ins.user.coin >= PackData.cost)
        {
            // Coins are only checked here; they are deducted once the server confirms the pick.
            cost = PackData.cost;
            shopPoint = PackData.ShopPoint;
            // اخذ آیتم های شانسی 

            List<int> values = new List<int>();
            values.Clear();
            values.Add(0); // در خالت امتیاز صفر

            // Four values are added from each pack entry of type t, so one matching entry gives 5
            // values: the 0 plus its four.
            for (int i = 0; i < MainMenuCtrl.Ins.server.PackDatas.Count; i++)
            {
                if (MainMenuCtrl.Ins.server.PackDatas[i].type == t)
                {
                    values.Add(MainMenuCtrl.Ins.server.PackDatas[i].values[0]);
                    values.Add(MainMenuCtrl.Ins.server.PackDatas[i].values[1]);
                    values.Add(MainMenuCtrl.Ins.server.PackDatas[i].values[2]);
                    values.Add(MainMenuCtrl.Ins.server.PackDatas[i].values[3]);
                }

            }


            // Ten random swaps shuffle the list; f and g can be equal, so some rounds change
            // nothing.
            for (int i = 0; i < 10; i++)
            {
                int f = UnityEngine.Random.Range(0, values.Count);
                int g = UnityEngine.Random.Range(0, values.Count);
                int s = values[f];
                values[f] = values[g];
                values[g] = s;
            }
            


            // Card i gets values[i], so values needs at least as many entries as MyPack; extra
            // values go to no card.
            for (int i = 0; i < MyPack.Length; i++)
            {
                MyPack[i].Init(t, values[i]);
            }

            // Only the chosen type's button stays interactable, and tapping it again resets the
            // window through the matching Go method.
            if (t == CardType.Bronze)
            {
                btns[0].interactable = true;
            }
            else
            {
                btns[0].interactable = false;
            }


            if (t == CardType.Silver)
            {
                btns[1].interactable = true;
            }
            else
            {
                btns[1].interactable = false;
            }



            if (t == CardType.Gold)
            {
                btns[2].interactable = true;
            }
            else
            {
                btns[2].interactable = false;
            }


            if (t == CardType.Elite)
            {
                btns[3].interactable = true;
            }
            else
            {
                btns[3].interactable = false;
            }

            // Allows exactly one pick.
            validcoiunt = 1;

        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_sel_energypack_nocoin"), MsgBoxType.info, gameObject, true);
        }

    }

    public void SelRandome(int num , int C, CardType T)
    {
        // وقتی انتخاب زیر مجموعه ای از افزایش کارت شخصیت

        for (int i = 0; i < MyPack.Length; i++)
        {
            // num is matched against PackNum here but used as an index into MyPack in the
            // callback, so each pack's PackNum must equal its position in the array.
            if(MyPack[i].PackNum != num)
                 MyPack[i].Down();
        }


        if (validcoiunt>0)
        {
            validcoiunt--;


            // اگر ولید است این نوع افزایش را به کاربر پشنهاد می دهم


            JsonObject InData = new JsonObject();

            InData.Add("id", MainMenuCtrl.Ins.user.id);
            InData.Add("type", T.ToString());
            InData.Add("count", C);
            // The cost is sent negated, so a price of 50 goes as -50; after a finished advert the
            // cost is 0.
            InData.Add("cost", cost * -1);
            InData.Add("shopPoint", shopPoint);

            WindowsCtrl.Ins.loading.StartLoading();

            BacktoryCloudcode.RunInBackground<string>("open_post_energy_pack", InData, delegate (IBacktoryResponse<string> backtoryResponse)
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    // A zero reward keeps the window open for 6 seconds with an advert offer on
                    // the picked pack; any other reward resets after 2 seconds.
                    if (C == 0)
                    {
                        Invoke("Reset", 6);
                        MyPack[num].showVedioOffer();
                        Analytics.CustomEvent("BuynullEnergyPack", new Dictionary<string, object> { { "type", T.ToString() } });
                        help.text = "با دیدن ویدیو تبلیغاتی کوتاه شانش مجدد داشته باشید";
                    }
                    else
                    {
                        help.text = string.Empty;
                        Invoke("Reset", 2);

                    }

                    Analytics.CustomEvent("BuyEnergyPack", new Dictionary<string, object> { { "type", T.ToString() } });


                    /// دریافت بازخورد از سرور در مورد دریافت موجودی کاربر بابت خرید افزایش کارت بازیکن

                   var result = SimpleJSON.JSON.Parse(backtoryResponse.Body);
                   // The server's reply gives the energy type and new total, which replace the
                   // user's local count; coins are then reduced by the kept cost.
                   CardType t = (CardType)Enum.Parse(typeof(CardType), result["type"].Value);
                   MainMenuCtrl.Ins.user.SetPostEnergy(t, result["energyCount"].AsInt);
                   MainMenuCtrl.Ins.AddTimingCoin(cost * -1);
    
                   for (int i = 0; i < Packs.Count; i++)
                   {
                      Packs[i].draw();
                   }
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                }



            });
        }
    }

    // بازنشانی صحنه

    public void Reset()
    {

        help.text = "یک نوع را انتخاب کنید";

        validcoiunt = 0;
        for (int i = 0; i < MyPack.Length; i++)
        {
            MyPack[i].deactive();
        }
        for (int i = 0; i < MyPack.Length; i++)
        {
            MyPack[i].Down();
        }
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].interactable = true;
        }

    }


    public void ShowVedio()
    {
        WindowsCtrl.Ins.loading.StartLoading();
        // Stops the pending 6-second Reset so the advert offer stays up while the advert runs.
        CancelInvoke("Reset");
        TapsellCtrl.ins.ShowAdsForEnergyPack();
    }

    public void EndVedio()
    {
        // The next pick is free and one more pick is allowed. The values are not dealt again, and
        // the pack already picked keeps its selected flag, so only a different pack can be picked.
        cost = 0;
        help.text = "با انتخاب یکی از کارت های زیر شانش خودتو محک بزن";
        validcoiunt++;
        for (int i = 0; i < MyPack.Length; i++)
        {
            MyPack[i].Up();
        }
    }

    /// <summary>
    /// Runs when the advert is not finished: it clears the draw and tells the player.
    /// </summary>
    public void Canselvideo()
    {
        Reset();
        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_notcompletewaithvedio_energypack"), MsgBoxType.warning, gameObject, true);
    }

}
