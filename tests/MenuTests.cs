// The menu core played as a player would, then the mistakes its code checks for.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Backtory.Core.Public;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string En = "{\"Language\": \"en\"", Trained = ", \"IsLogin\": 1, \"CurTrainig_Key\": \"TAKE_REWARD_TRAINING\"";

    // a local offer that started: logo 1000 and kit BAY_H with player b050 for 30 gems
    const string Offer = En + Trained + ", \"LocalOffer\": \"{\\\"player_id\\\":\\\"b050\\\",\\\"logo_id\\\":\\\"1000\\\",\\\"kit_h_id\\\":\\\"BAY_H\\\",\\\"cost\\\":30,\\\"startunix\\\":1529990000,\\\"len\\\":-1,\\\"type\\\":0}\"}";

    static TestGame Registered(string name = "ali_1")
    {
        var g = new TestGame(En + "}");
        g.Do("type Authorization.RegisterUsername " + name, "type Authorization.RegisterPassword pass12", "type Authorization.RegisterRe_Password pass12", "press Authorization.Register", "wait 1");
        return g;
    }

    static string Unfinished(string type) => En + Trained + ", \"LastGameState\": " + System.Text.Json.JsonSerializer.Serialize(
        "{\"PlayedMatch\": {\"home\": \"u-ali\", \"away\": \"5b1f0c2e9a7d4e02\", \"sets\": [{\"setNUM\": 0, \"homeScore\": 25, \"awayScore\": 20}, {\"setNUM\": 1, \"homeScore\": 10, \"awayScore\": 12}]}, "
        + "\"MatchType\": \"" + type + "\", \"CurTorID\": \"t1\", \"LastScoredTeam\": \"HomeTeam\"}") + "}";

    static void LevelUpFirstPlayer(TestGame g) =>
        g.Do("press WindowsCtrl.Go_PlayerWin", "press PlayerCardDraw[0].onClick", "press SubMenu_Player.ChoseMenuBtn2", "press Win_Attributes.levelup_player", "wait 1");

    [Fact]
    public void StartUpLoadsBothScenesThenTheLogin()
    {
        var g = new TestGame(En + "}");
        var scenes = g.Log.Where(l => l.StartsWith("[scene] load")).ToArray();
        Assert.Equal(new[] { "[scene] load MvbLocalization", "[scene] load MvbGamePlay" }, scenes);
        Assert.StartsWith("[screen] LoginRoot\n", g.Show().Replace("\r", ""));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void RegisterMarksTheBadFieldsThenSignsTheNewNameIn()
    {
        var g = new TestGame(En + "}");
        g.Do("type Authorization.RegisterUsername _a", "type Authorization.RegisterEmail bad@", "type Authorization.RegisterPassword pass12", "type Authorization.RegisterRe_Password pass13", "press Authorization.Register");
        string s = g.Show();
        Assert.StartsWith("[screen] LoginRoot, Stars0, Stars1, Stars3\n", s.Replace("\r", ""));
        Assert.Contains("[msg] اطلاعات وارد شده مشکل دارد", s);
        g.Do("press MsgCtrl.ok", "type Authorization.RegisterUsername ali_1", "type Authorization.RegisterEmail ali@mail.com", "type Authorization.RegisterRe_Password pass12", "press Authorization.Register", "wait 1");
        s = g.Show();
        Assert.Contains("[screen] MenuRoot", s);
        Assert.DoesNotContain("[loading]", s);
        Assert.Equal("ali@mail.com", BacktoryUser.CurrentUser.Email);
        Assert.Single(g.Calls("get_user_profile_V2"));
    }

    [Fact]
    public void GuestPlaysThenCompletesTheRegistration()
    {
        var g = new TestGame(En + "}");
        g.Do("press Authorization.LoginAsGuest", "wait 1");
        Assert.True(BacktoryUser.CurrentUser.Guest);
        Assert.Contains("[screen] MenuRoot", g.Show());
        g.Do("type Authorization.RegisterUsername guest_a", "type Authorization.RegisterPassword pass12", "type Authorization.RegisterRe_Password pass12", "press Authorization.Register", "wait 1");
        Assert.Contains("[msg] اطلاعات شما با موفقیت ثبت شد", g.Show());
        Assert.False(BacktoryUser.CurrentUser.Guest);
        Assert.Equal("guest_a", BacktoryUser.CurrentUser.Username);
        Assert.False(WindowsCtrl.Ins.SubmitBtn.activeInHierarchy);
        Assert.Equal(2, g.Calls("get_user_profile_V2").Length);
    }

    [Fact]
    public void ForgotAndChangePasswordUpdateEmailThenSignOutAndInByName()
    {
        var g = Registered();
        g.Do("type Authorization.LoginUsername ali_1", "press Authorization.forgotpassword", "wait 1");
        Assert.Contains("[msg] برای دریافت کلمه عیور جدید", g.Show());
        g.Do("press MsgCtrl.ok", "type Authorization.ChengPass_OldPass pass13", "type Authorization.ChengPass_NewPassword new12", "type Authorization.ChengPass_Re_Password new12", "press Authorization.ChengPass", "wait 1");
        Assert.Contains("[msg] Wrong username or password", g.Show());
        g.Do("press MsgCtrl.ok", "type Authorization.ChengPass_OldPass pass12", "press Authorization.ChengPass", "wait 1");
        Assert.Contains("[msg] اطلاعات شما با موفقیت ثبت شد", g.Show());
        g.Do("press MsgCtrl.ok", "type Authorization.UpdateUserText ali@mail.com", "press Authorization.UpdtaeUser", "wait 1");
        Assert.Contains("[msg] Your e-mail has been saved", g.Show());
        Assert.Equal("ali@mail.com", BacktoryUser.CurrentUser.Email);
        // the update switched the sign-in manager off; its login button still signs in, with the new password
        g.Do("press MsgCtrl.ok", "press WinSetting.Exit", "press MsgCtrl.ok", "type Authorization.LoginUsername ali_1", "type Authorization.LoginPassword new12", "press Authorization.Login", "wait 1");
        string s = g.Show();
        Assert.StartsWith("[screen] MenuRoot", s);
        Assert.Contains("coinstxt: 5,000", s);
        Assert.Equal(2, g.Calls("get_user_profile_V2").Length);
        Assert.DoesNotContain("[loading]", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void ProfileFillsTheMainMenuAndTheOnlineMatchWindow()
    {
        var g = new TestGame(En + ", \"IsLogin\": 1}", TestGame.Profile(n => n["serverdata"]["matchonline_reward"] = new JsonObject { ["reward"] = 250, ["fan"] = 40, ["xp"] = 30 }));
        string s = g.Show();
        foreach (var t in new[] { "fanstext: 1.2K", "gemstxt: 40", "coinstxt: 5,000", "leveltxt: 3", "gamexp: 500 / 120", "year: 2018", "yearday:  365 / 141", "TimeGiftText: Open" })
            Assert.Contains("MenuRoot/" + t, s);
        Assert.DoesNotContain("[loading]", s);
        g.Do("press SubMenu_MatchOnline.show");
        s = g.Show();
        foreach (var t in new[] { "reward: 250", "fans: 40", "xp: 30", "level: 3" })
            Assert.Contains("SubMenu_MatchOnline/" + t, s);
    }

    [Fact]
    public void HourlyGiftPaysAndRestartsTheClock()
    {
        var g = new TestGame(En + Trained + "}");
        g.Do("press TimeGift.open_gift", "wait 2");
        string s = g.Show();
        Assert.Single(g.Calls("open_time_gift"));
        Assert.Contains("coinstxt: 5,100", s);
        Assert.Contains("gemstxt: 42", s);
        Assert.Contains("Win_Prize/Unit1: 100", s);
        Assert.Contains("TimeGiftText: 00:59:5", s);
    }

    [Fact]
    public void LocalOfferShowsAndIsBoughtWithGems()
    {
        var g = new TestGame(Offer);
        string s = g.Show();
        Assert.Contains("/Cost_txt: 30", s);
        Assert.Contains("/PCD/Name: Ivanov", s);
        Assert.Contains("/IcoTime: 23:59:5", s);
        g.Do("press Local_offer.Buy", "wait 2");
        Assert.Contains("\"cost\":-30", g.Calls("buy_local_offer").Single());
        s = g.Show();
        Assert.Contains("gemstxt: 10", s);
        foreach (var part in new[] { "OfferRoot", "Ivanov", "Cost_txt", "IcoTime" }) Assert.DoesNotContain(part, s);
        Assert.Equal("Null", PlayerPrefs.GetString("LocalOffer", "Null"));
    }

    [Fact]
    public void DailyLoginDayMatchStarsAndActivityLevel()
    {
        var g = new TestGame(En + Trained + ", \"ActivityPoint\": 95}");
        string s = g.Show();
        Assert.Contains("DailyLogin/DayTxt: 2", s);
        Assert.Contains("Win_Prize/Unit1: 200", s);
        Assert.Contains("MenuRoot/CurTxt: 3", s);
        Assert.Equal(2, DayMatchGift.Ins.Stars.Count(x => x.activeInHierarchy));
        Assert.Contains("MenuRoot/LevelTxt: 0", s);
        LevelUpFirstPlayer(g);
        Assert.Contains("MenuRoot/LevelTxt: 1", g.Show());
        Assert.True(PlayerPrefs.GetInt("ActivityPoint") > 100);
    }

    [Fact]
    public void AchievementProgressAndBadgeFollowApplayAchievement()
    {
        var g = new TestGame(En + "}", TestGame.Profile(n => n["profile"]["achievement_complet"]["takegift"] = 2));
        g.Do("press Authorization.LoginAsGuest", "wait 1");
        Assert.DoesNotContain("AchivmentInf", g.Show());
        LevelUpFirstPlayer(g);
        Assert.Contains("\"varable\":[{\"key\":\"levelup\",\"value\":1}]", g.Calls("applay_achievement").Single());
        Assert.Contains("AchivmentInf", g.Show().Split('\n')[0]);
    }

    [Fact]
    public void SettingsVolumeQualityLinksAndSignOut()
    {
        var g = Registered();
        g.Do("press WinSetting.Init", "type WinSetting.Slider 0.3", "press WinSetting.Cheng");
        Assert.Contains("WinSetting/UserName: ali_1", g.Show());
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("VSlid"));
        g.Do("press WinSetting.swighgrapic1");
        Assert.Contains("[loading]", g.Show());
        g.Do("wait 1.5", "press WinSetting.swighgrapic2", "wait 1.5", "press WinSetting.Mail", "press WinSetting.ourgame", "press WinSetting.Telegram");
        foreach (var l in new[] { "[quality] level 1", "[quality] level 2", "[cafebazaar] developer page DEVELOPER_ID", "[app] OpenURL https://t.me/example_channel" })
            Assert.Contains(l, g.Log);
        Assert.Contains(g.Log, l => l.StartsWith("[cafebazaar] support mail to "));
        g.Do("press WinSetting.Exit", "press MsgCtrl.ok");
        Assert.StartsWith("[screen] LoginRoot", g.Show());
        Assert.Equal(0, PlayerPrefs.GetInt("IsLogin"));
    }

    [Fact]
    public void UnfinishedMatchIsShownThenConcededAsAFriendlyOrATournamentMatch()
    {
        var g = new TestGame(Unfinished("Franly"));
        string s = g.Show();
        Assert.Contains("Win_NotCompletMatch/detales: SET / 10-12 / 25-20", s);
        Assert.Contains("Win_NotCompletMatch/AwayName: عقاب‌های البرز", s);
        g.Do("press Win_NotCompletMatch.LossMe", "wait 2");
        Assert.Contains("\"setWIN\":0,\"SetLoss\":3", g.Calls("endmatch_V2").Single());
        s = g.Show();
        Assert.Contains("MatchReward/cointxt: 150", s);
        Assert.Contains("MenuRoot/CurTxt: 2", s);
        Assert.DoesNotContain("[loading]", s);
        Assert.Equal("NULL", PlayerPrefs.GetString("LastGameState", "NULL"));
        Assert.Empty(g.Errors());
        g = new TestGame(Unfinished("Tornoment"));
        g.Do("press Win_NotCompletMatch.LossMe", "wait 1");
        string call = g.Calls("set_tornoment_result_V2").Single();
        Assert.Contains("{\"setNUM\":1,\"homeScore\":0", call);
        Assert.Contains("{\"setNUM\":2,\"homeScore\":0", call);
        Assert.Contains("\"setWIN\":0,\"setLoss\":3", call);
    }

    [Fact]
    public void EscapeAsksAndOkQuits()
    {
        var g = new TestGame(En + ", \"IsLogin\": 1}");
        g.Do("key Escape");
        Assert.Contains("[msg] خروج از بازی؟ [ok] [cancel]", g.Show());
        g.Do("press MsgCtrl.cancel");
        Assert.False(Engine.QuitRequested);
        g.Do("key Escape", "press MsgCtrl.ok");
        Assert.True(Engine.QuitRequested);
    }

    // The mistakes the menu's code checks for.

    [Fact]
    public void WrongPasswordShowsTheMessageAndStaysOnLogin()
    {
        var g = Registered();
        g.Do("press WinSetting.Exit", "press MsgCtrl.ok", "type Authorization.LoginUsername ali_1", "type Authorization.LoginPassword wrong1", "press Authorization.Login", "wait 1");
        string s = g.Show();
        Assert.Contains("[msg] Wrong username or password", s);
        Assert.StartsWith("[screen] LoginRoot", s);
        Assert.DoesNotContain("[loading]", s);
        Assert.Single(g.Calls("get_user_profile_V2"));
    }

    [Fact]
    public void ExistingNameAndEmptyFieldsAreRefused()
    {
        var g = Registered();
        g.Do("press WinSetting.Exit", "press MsgCtrl.ok", "press Authorization.Register", "wait 1");
        Assert.Contains("[msg] This username is already taken", g.Show());
        Assert.Equal(0, PlayerPrefs.GetInt("IsLogin"));
        g.Do("press MsgCtrl.ok", "type Authorization.RegisterPassword", "press Authorization.Register");
        Assert.Contains("[msg] اطلاعات را کامل وارد کنید", g.Show());
        g.Do("press MsgCtrl.ok", "type Authorization.LoginUsername", "press Authorization.forgotpassword");
        Assert.Contains("[msg] Please Enter UserName", g.Show());
    }

    [Fact]
    public void EarlyGiftAndMissingGemsChangeNothing()
    {
        var g = new TestGame(Offer, new Dictionary<string, string> { { "open_time_gift", "early" }, { "buy_local_offer", "gemneeded" } });
        g.Do("press TimeGift.open_gift", "wait 1");
        Assert.Contains("[msg] The gift is not ready yet", g.Show());
        g.Do("press MsgCtrl.ok", "press Local_offer.Buy", "wait 1");
        string s = g.Show();
        Assert.Contains("[msg] Not enough gems. Go to the shop?", s);
        Assert.Contains("coinstxt: 5,000", s);
        Assert.Contains("gemstxt: 40", s);
        g.Do("press MsgCtrl.ok");
        Assert.Contains("SubMenu_Shop", g.Show().Split('\n')[0]);
        MainMenuCtrl.Ins.Localoffer.MyOffer.cost = 41;
        g.Do("press Local_offer.Buy");
        Assert.Single(g.Calls("buy_local_offer"));
    }

    [Fact]
    public void FailedProfileAsksAndOkRetries()
    {
        var g = new TestGame(En + "}");
        string f = Path.Combine(g.Dir, "cloudcode", "get_user_profile_V2.json"), body = File.ReadAllText(f);
        File.Delete(f);
        g.Do("press Authorization.LoginAsGuest", "wait 1");
        Assert.Contains("[msg] Network problem [ok]\n", g.Show().Replace("\r", ""));
        File.WriteAllText(f, body);
        g.Do("press MsgCtrl.ok", "wait 1");
        Assert.Equal(2, g.Calls("get_user_profile_V2").Length);
        Assert.Contains("coinstxt: 5,000", g.Show());
    }

}
