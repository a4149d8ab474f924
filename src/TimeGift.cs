/*
 * Runs the timed gift: it compares the user's timegiftlast with the server clock to show a
 * countdown or an open state, schedules a local notification for the end, and claims the gift
 * through a cloud call. Update calls show each frame while isendtime is false; show flips it to
 * true when time runs out, which stops the updates. A successful claim stores the new end time and
 * calls init_gift to restart the cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;

public class TimeGift : MonoBehaviour
{
    public GameObject ColckShape;


    public static TimeGift Ins;

    public Animator giftanim;

    public int end;
    public Text TimeGiftText;
    /// <summary>
    /// True means the gift can be opened and no countdown runs.
    /// </summary>
    public bool isendtime = true;

    void Start()
    {
        // Ins is set in Start, so other scripts can use it only after this object has started.
        Ins = this;
        isendtime = true;
    }
    public void init_gift()
    {
        end = MainMenuCtrl.Ins.user.timegiftlast;
        int now = MainMenuCtrl.Ins.server.Now_unix;


        if(now >= end)
        {
            TimeGiftText.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey("OpenGift");
            isendtime = true;
            giftanim.Play("gift ico");
            ColckShape.gameObject.SetActive(false);
        }
        else
        {

            isendtime = false;
            giftanim.Play("IDL");
            ColckShape.gameObject.SetActive(true);

            string smallmsg = "والیبال 2018";
            string title = "جایزه ساعتی باز شد";
            // Notification id 5 fires when the countdown ends; the delay is in milliseconds, e.g.
            // 90 seconds left gives 90000.
            if (now > 20)
            {
                LocalNotification.SendNotification(5, (long)((MainMenuCtrl.Ins.user.timegiftlast - MainMenuCtrl.Ins.server.Now_unix) * 1000),smallmsg, title, new Color32(0xff,0x44,0x44,255));
            }
        }
    }

    /// <summary>
    /// Sets the end to now, so init_gift takes the open branch and shows the gift as ready.
    /// </summary>
    public void new_gift()
    {
        MainMenuCtrl.Ins.user.timegiftlast = MainMenuCtrl.Ins.server.Now_unix;
        init_gift();
    }
    /// <summary>
    /// Only changes the text while time remains; at zero it switches to the open look and sets
    /// isendtime, ending the per-frame calls.
    /// </summary>
    public void show()
    {
        end = MainMenuCtrl.Ins.user.timegiftlast;
        int lefttime = end - MainMenuCtrl.Ins.server.Now_unix;

        if (lefttime <= 0)
        {
            giftanim.Play("gift ico");
            TimeGiftText.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey("OpenGift");
            isendtime = true;
            ColckShape.gameObject.SetActive(false);
        }
        else
        {
            TimeGiftText.text = WindowsCtrl.Ins.IntToShortTime(lefttime);

            isendtime = false;
        }
    }

    public void open_gift()
    {
        end = MainMenuCtrl.Ins.user.timegiftlast;
        int lefttime = end - MainMenuCtrl.Ins.server.Now_unix;

        // The server is asked only once the local clock says the gift is due.
        if (lefttime <= 0)
        {
            open_giftserver();
        }
    }

    public void open_giftserver()
    {
        WindowsCtrl.Ins.loading.StartLoading();

        JsonObject j = new JsonObject();
        j.Add("id", MainMenuCtrl.Ins.user.id);
        BacktoryCloudcode.RunInBackground<string>("open_time_gift", j, (IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                // The body "early" means the server rejects the claim as too soon.
                if(backtoryResponse.Body == "early")
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_early_gifttime"), MsgBoxType.warning, this.gameObject);
                }
                else
                {
                    JSONNode re = JSONNode.Parse(backtoryResponse.Body);
                    int coin_gift = re["coin_gift"].AsInt;
                    int gem_gift = re["gem_gift"].AsInt;
                    MainMenuCtrl.Ins.user.timegiftlast = re["timegiftlast"].AsInt;
                    MainMenuCtrl.Ins.AddTimingCoin(coin_gift);
                    MainMenuCtrl.Ins.AddTimingGEM(gem_gift);

                    WindowsCtrl.Ins.Prize.show(coin_gift, gem_gift, false);
                    init_gift();

                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

    void Update()
    {
        if (!isendtime)
        {
            show();
        }
    }
}
