/*
 * Main menu controller reached through the static Ins, which Awake sets while loading the card
 * level, item cost and achievement tables from text assets. get_user_profile asks Backtory cloud
 * code for the profile and feeds the response into server, user and other controllers. It then
 * picks first-run help or the add-player prompt and refreshes the header. Update advances the
 * server clock from real time since login and handles Escape. The AddTiming methods animate
 * changes in up to ten steps, and set_Injuri and applay_achievement change local data only after
 * the cloud call succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using RestSharp;
using Backtory.Core.Public;

public class MainMenuCtrl : MonoBehaviour
{
    public GoogleAnalyticsV4 googleAnalytics;

    public PreMatch Pre_Match;
    public int maxTeamPlayer = 25;
    public int StartYear = 2018;
    public int MaxYear = 36;
    public Image AchivmentInf;
    public GameObject TopMenu = null;
    public Image MainLogo;
    public Animator Coin_Anim;
    public Animator Gem_Anim;
    public Animator Fans_Anim;
    public ParticleSystem Fans_Parti1;
    public ParticleSystem Fans_Parti2;
    public ParticleSystem XP_Partical;
    public ParticleSystem XP_Partical2;
    public CardLevelUpCtrl CardUpCtrl;
    public serverdata server;
    public profile user;
    public static MainMenuCtrl Ins;
    public Text fanstext;
    public Text gemstxt;
    public Text coinstxt;
    public Text leveltxt;
    public Text gamexp;
    public Text yearday;
    public Text year;
    public Image xpfill;
    public Image yearfill;
    public Text ShopPointTxt;
    /// <summary>
    /// Time.realtimeSinceStartup in whole seconds, recorded when the profile response arrived;
    /// Update subtracts it so the server clock counts from that moment.
    /// </summary>
    public int sincstartupdelay=0;
    public TextAsset AcList;
    public TextAsset BaceLevelUp;
    public TextAsset ItemCost_txt;
    public achievement MyAchievment = new achievement();
    public bool newteam;
    public Win_Club MyClub;
    public GameObject BanObj;
    public LastVersionCtrl Last_Version_Ctrl;
    public PlayerCircluate Player_Circulate;
    public PlayerCircluate Young_Player_Circulate;
    public ItemCostCtrl ItemCostCtrl;
    public DailyLogin dialyLoginCtrl;
    public Local_offer Localoffer;
    public Win_NotCompletMatch win_NotCompletMatch;

    public TextAsset BacePlayer;
    public TextAsset NationalPlayer;

    public void SendNotif()
    {
        List<string> userIds = new List<string>();
        userIds.Add(OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId);
    }

    public void SendNotif2()
    {
    }

    public void RefreshMainLogo()
    {
        MainLogo.sprite= ResourceCtrl.Ins.GetLogo(user.teamdata.logoid.ToString());
    }
    void Awake()
    {
        // Ins is assigned before the tables load, so other objects can reach this controller from
        // their own Awake or Start.
        Ins = this;
        CardUpCtrl.Init(BaceLevelUp.text);
        this.ItemCostCtrl.Init(ItemCost_txt.text);
        MyAchievment = new achievement();
        MyAchievment.FullAchievementList(AcList.text);
        // Restores the saved master volume, or full volume when no VSlid value exists.
        AudioListener.volume = PlayerPrefs.GetFloat("VSlid",1f);
    }

    // Update is called once per frame
    void Update()
    {
        // Example: the profile arrived at 40 s of real time and Start_unix is 1000, so at 55 s
        // Now_unix is 1000 + 55 - 40 = 1015.
        server.Now_unix = server.Start_unix + (int)Time.realtimeSinceStartup - sincstartupdelay;
        server.Now_second = server.Start_second + (int)Time.realtimeSinceStartup - Ins.sincstartupdelay;
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // During gameplay Escape opens the pause menu; elsewhere it asks whether to quit, and
            // MsgCallback handles the ExitGame answer.
            if(Game_handlr.Ins.GamePlayRoot.activeInHierarchy)
            {
                ButtonHandler.INS.Puse_Menu.StartAndShow();
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage("ExitGame", "خروج از بازی؟", MsgBoxType.question, this.gameObject, true);
            }
        }
    }
    public void LevelUpOnePlayer()
    {
        player P = user.teamdata.players[0];
    }
    public void ChangeGem(int NewGem)
    {
        user.gem = NewGem;
        // The custom # format prints nothing for zero, hence the explicit "0"; 1234567 prints as
        // 1,234,567.
        gemstxt.text = user.gem != 0 ? user.gem.ToString("###,###,###,###,###") : "0";
    }
    public void ChangeCoin(int NewCoin)
    {
        user.coin = NewCoin;
        coinstxt.text = user.coin != 0 ? user.coin.ToString("###,###,###,###,###") : "0";
    }
    public void get_user_profile()
    {
        // The loading indicator ends in the callback on both success and failure.
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject parameters = new JsonObject();
        parameters.Add("onesignal_userid", OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId);
        BacktoryCloudcode.RunInBackground<string>("get_user_profile_V2", parameters, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("LoginSuccessful");
                // Marks the login moment for the clock computed in Update.
                sincstartupdelay = (int)Time.realtimeSinceStartup;
                SimpleJSON.JSONNode JN = SimpleJSON.JSONNode.Parse(backtoryResponse.Body);
                // Server data is applied before the profile and the dependent controllers, because
                // setMainData below reads server.levelupxp.
                server.init_with_json(JN["serverdata"].ToString());
                Last_Version_Ctrl.Check(JN["serverdata"]["lastversion"]);
                BackGroundActivityCtrl.INS.Init(JN["serverdata"]["ActivityLevel"]);
                user.init_with_json(JN["profile"]);
                DayMatchGift.Ins.Init(JN["profile"]["matchgift"]);
                MyAchievment.FromJson(JN["profile"]["achievement_complet"].ToString());
                newteam = JN["newteam"].AsBool;
                // A new team gets the first-run coach help to name the team; an existing team may
                // get the add-player prompt instead.
                if (newteam)
                {
                    List<string> text = new List<string>();
                    text.Add("سلام مربی" + System.Environment.NewLine +"من لوران تیلیه هستم.و برای معرفی خودم باید بگم چند سالیه تجربه مربیگری والیبال رو دارم");
                    text.Add("اومدم در کنار تیم و باشگاهت باشم و هرجا لازم باشه راهنماییت کنم");
                    text.Add("برای شروع اسم و لوگوی تیمتو ثبت کن");
                    WindowsCtrl.Ins.Coath_help.Show(text, CoathHelp.CoathHelpType.firstname);
                }
                else
                {
                    AddPlayer();
                }
                Trainctrl.INS.InitTrainginState();
                CheckAchivmenIco();
                setMainData();
                // Line-up arrangement runs only when the team has players.
                if (user.teamdata.players.Count > 0)
                {
                    user.BestArange();
                }
                BanObj.gameObject.SetActive(user.isban);
                win_NotCompletMatch.CheckLastGame();
                // The home screen, daily login and local offer are set up only once training is
                // finished; otherwise the offer icon is hidden.
                if (Trainctrl.INS.ISEND())
                {
                    WindowsCtrl.Ins.GoHome();
                    dialyLoginCtrl.FromJson(JN["profile"]["daily_login"].ToString());
                    Localoffer.Init();
                }
                else
                {
                    Localoffer.IcoRoot.gameObject.SetActive(false);
                }
            }
            else
            {
                UnityEngine.Analytics.Analytics.CustomEvent("LoginFail");
                // The GetData key makes MsgCallback retry the whole profile request.
                WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, false);
            }
        });
    }
    public void MsgCallback(MsgResult res)
    {
        if(res.Key== "GetData")
        {
            get_user_profile();
        }
        else if(res.Key== "ExitGame")
        {
            // Quits only when the exit question was confirmed.
            if(res.Result==true)
            {
                Application.Quit();
            }
        }
    }
    public void AddPlayer()
    {
        // Shortfall from nine players: with 6 players the coach help gets Var1 = 3, and with nine
        // or more nothing is shown.
        int cnt = 9 - user.teamdata.players.Count;
        if(cnt>0 )
        {
            List<string> text = new List<string>();
            text.Add("چندتا بازیکن برات پیدا کردم");
            WindowsCtrl.Ins.Coath_help.Var1 = cnt;
            WindowsCtrl.Ins.Coath_help.Show(text, CoathHelp.CoathHelpType.addplayer);
        }
    }
    
    public void setMainData()
    {
        RefreshMainLogo();
        fanstext.text = WindowsCtrl.Ins.FanConvert(user.fan);
        this.gemstxt.text = user.gem != 0 ? user.gem.ToString("###,###,###,###,###") : "0";
        this.coinstxt.text = user.coin != 0 ? user.coin.ToString("###,###,###,###,###") : "0";
        leveltxt.text = user.level.ToString();
        // levelupxp is indexed by level minus one, so level 1 reads entry 0; the text shows the
        // threshold first, then the current XP.
        this.gamexp.text = server.levelupxp[user.level - 1]+ " / " + user.xp.ToString();
        // The fill is current XP over the threshold: 50 of 200 gives 0.25.
        xpfill.fillAmount = (float)user.xp / server.levelupxp[user.level - 1];

        year.text = user.GetCurYear().ToString();
        // Day within the year, wrapping every 365 days: dayofstart 10 shows day 11 and dayofstart
        // 364 shows day 0.
        int dayofyear = (user.dayofstart + 1) % 365;
        yearday.text = " 365 / " + dayofyear.ToString();
        yearfill.fillAmount = dayofyear / 365.0f;

        TimeGift.Ins.init_gift();
    }
    public void AddTimingCoin(int coin)
    {
        // The coroutine takes a magnitude and a sign separately, so its step split always works on
        // a positive amount.
        int sign = 1;
        if(coin<0)
        {
            sign = -1;
        }
        StartCoroutine(AddCoinCoro(Mathf.Abs(coin),sign));
        if(coin!=0)
        Coin_Anim.Play("coin ico");
    }
    /// <summary>
    /// Does nothing for zero; the sign arrives in zarib.
    /// </summary>
    IEnumerator AddCoinCoro(int amount,int zarib)
    {
        if (amount > 0)
        {
            int max = 10;
            // Steps are capped at ten and at the amount itself, so small amounts change by one per
            // step.
            if (amount < max)
            {
                max = amount;
            }
            int unit = amount / max;
            // Example: 25 coins gives ten steps of 2, then the remaining 5 at the end; 4 coins
            // gives four steps of 1 with nothing left over.
            int baghimande = amount - (unit * max);
            for (int i = 0; i < max; i++)
            {
                user.coin += unit * zarib;
                coinstxt.text = user.coin != 0 ? user.coin.ToString("###,###,###,###,###") : "0";
                amount--;
                // Each step waits 0.1 s, so the counter runs for up to one second.
                yield return new WaitForSeconds(0.1f);
            }
            user.coin += baghimande * zarib;
            coinstxt.text = user.coin != 0 ? user.coin.ToString("###,###,###,###,###") : "0";
        }
        
        yield return new WaitForEndOfFrame();
    }

    public void AddTimingGEM(int gem)
    {
        int sign = 1;
        if (gem < 0)
        {
            sign = -1;
        }
        StartCoroutine(AddGEMCoro(Mathf.Abs(gem), sign));
        if (gem != 0)
            Gem_Anim.Play("gem pic");

    }
    IEnumerator AddGEMCoro(int amount , int zarib)
    {
        
        // Same ten-step split as the coin coroutine, applied to gems.
        if (amount> 0)
        {
            int max = 10;
            if (amount < max)
            {
                max = amount;
            }
            int unit = amount / max;
            int baghimande = amount - (unit * max);
            for (int i = 0; i < max; i++)
            {
                user.gem += unit * zarib;
                gemstxt.text = user.gem != 0 ? user.gem.ToString("###,###,###,###,###") : "0";
                yield return new WaitForSeconds(0.1f);
            }
            user.gem += baghimande * zarib;
            gemstxt.text = user.gem != 0 ? user.gem.ToString("###,###,###,###,###") : "0";
        }
    }

    public void AddTimingXP(int xp)
    {
        int sign = 1;
        if (xp < 0)
        {
            sign = -1;
        }
        StartCoroutine(AddXPCoro(Mathf.Abs(xp), sign));
        // The XP particles play even when the amount is zero.
        XP_Partical.Play();
        XP_Partical2.Play();
    }
    IEnumerator AddXPCoro(int amount, int zarib)
    {
        if (amount > 0)
        {
            int max = 10;
            if (amount < max)
            {
                max = amount;
            }
            int unit = amount / max;
            int baghimande = amount - (unit * max);
            for (int i = 0; i < max; i++)
            {
                user.xp += unit * zarib;
                gamexp.text = server.levelupxp[user.level - 1] + " / " + user.xp.ToString();
                xpfill.fillAmount = (float)user.xp / server.levelupxp[user.level - 1];
                yield return new WaitForSeconds(0.1f);
            }
            user.xp += baghimande * zarib;
            gamexp.text = server.levelupxp[user.level - 1] + " / " + user.xp.ToString();
            xpfill.fillAmount = (float)user.xp / server.levelupxp[user.level - 1];
        }
    }
    /// <summary>
    /// Sets XP directly, without animation, and refreshes the same text and fill as AddXPCoro.
    /// </summary>
    public void SetXp (int xp)
    {
        user.xp = xp;
        gamexp.text = server.levelupxp[user.level - 1] + " / " + user.xp.ToString();
        xpfill.fillAmount = (float)user.xp / server.levelupxp[user.level - 1];
    }
    public void AddTimingDay(int days)
    {
        int curyear = user.GetCurYear();
        user.dayofstart += days;
        int newyear = user.GetCurYear();
        // Crossing into a new year schedules the new-year window to appear after two seconds.
        if (newyear > curyear)
        {
            WindowsCtrl.Ins.winnewyear.Invoke("Show",2);
        }
        year.text = user.GetCurYear().ToString();
        int dayofyear = (user.dayofstart + 1) % 365;
        yearday.text = " 365 / " + dayofyear.ToString();
        yearfill.fillAmount = dayofyear / 365.0f;
    }
    /// <summary>
    /// The fans animation plays only for gains, while both particle systems play for any change.
    /// </summary>
    public void AddTimingFans(int fans)
    {
        if (fans > 0)
        {
            this.Fans_Anim.Play("P");
        }
        Fans_Parti1.Play();
        Fans_Parti2.Play();
        int sign = 1;
        if (fans < 0)
        {
            sign = -1;
        }
        StartCoroutine(AddFANCoro(Mathf.Abs(fans), sign));

    }
    IEnumerator AddFANCoro(int amount, int zarib)
    {
        if (amount > 0)
        {
            int max = 10;
            if (amount < max)
            {
                max = amount;
            }
            int unit = amount / max;
            int baghimande = amount - (unit * max);
            for (int i = 0; i < max; i++)
            {
                user.fan += unit * zarib;
                // Fans never go below zero, because every step and the final remainder are
                // clamped.
                if (user.fan <= 0)
                {
                    user.fan = 0;
                }
                fanstext.text = WindowsCtrl.Ins.FanConvert(user.fan);
                yield return new WaitForSeconds(0.1f);
            }
            user.fan += baghimande * zarib;
            if (user.fan <= 0)
            {
                user.fan = 0;
            }
            fanstext.text = WindowsCtrl.Ins.FanConvert(user.fan);
        }
    }    
    /// <summary>
    /// Sends the injury to cloud code; the injury is recorded locally, stamped with the current
    /// server time, only when the call succeeds.
    /// </summary>
    public void set_Injuri(string playerid,int len,int type)
    {
        gameObject.SetActive(true);
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject parameters = new JsonObject();
        parameters.Add("id", Ins.user.id);
        parameters.Add("idplayer", playerid);
        parameters.Add("type", type);
        parameters.Add("len", len);
        BacktoryCloudcode.RunInBackground<string>("set_Injuri", parameters, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                user.teamdata.SetPlayerInjur(playerid, len, type, server.Now_unix);
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, true);
            }
        });
    }
    public void UpdateGame()
    {
    }
    public void applay_achievement(List<Send_Achievement> senddata)
    {
        gameObject.SetActive(true);
        JsonObject parameters = new JsonObject();
        // Each achievement change is serialized through tojson into one array, which is sent with
        // the user id.
        JsonArray flist = new JsonArray();
        for (int i = 0; i < senddata.Count; i++)
        {
            flist.Add(senddata[i].tojson());
        }
        parameters.Add("id", Ins.user.id);
        parameters.Add("varable", flist);
        BacktoryCloudcode.RunInBackground<string>("applay_achievement", parameters, backtoryResponse =>
        {
            if (backtoryResponse.Successful)
            {
                // Local achievement totals change only after the server accepts them, and the icon
                // is rechecked after each one.
                for (int i = 0; i < senddata.Count; i++)
                {
                    MyAchievment.add(senddata[i].myvar, senddata[i].val);
                    CheckAchivmenIco();
                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, true);
            }
        });
    }
    public void CheckAchivmenIco()
    {
        AchivmentInf.gameObject.SetActive(false);
        AchievementStatus resach = MyAchievment.check();
        // The icon shows while some completed achievements still have untaken gifts, for example 5
        // completed and 3 gifts taken.
        if ((resach.Completecounter - resach.TakeGiftcounter) > 0)
        {
            AchivmentInf.gameObject.SetActive(true);
        }
    }
}
