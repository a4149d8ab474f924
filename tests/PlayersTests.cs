// Squad, attributes, level-up, craft, energy packs, transfers, young players, shop, my club, team name, new year and training,
// played through the host as a player would, then the mistakes their code checks for.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Backtory.InAppPurchase.Public;
using Xunit;

public class PlayersTests
{
    static string Key(string k) => MeldarioMultiLanguage.INS.LanguageCenter.GetKey(k);
    static int Count(string screen, string part) => Regex.Matches(screen, Regex.Escape(part)).Count;
    static JsonNode Player(JsonNode n, string id) => n["profile"]["players"].AsArray().First(p => (string)p["id"] == id);
    static string[] Names(string screen, string window) => screen.Split('\n').Where(l => l.Contains(window) && l.Contains("/Name: ")).Select(l => l.Substring(l.IndexOf("/Name: ") + 7).Trim()).OrderBy(n => n).ToArray();

    // Bench cards of the squad window: 7 court cards first, then b008 Gomez, b010 Lopez, b011, b012, b016 (injured).
    const string Squad = "press SubMenu_Player.show";
    static string[] Open(int card, int tab) => new[] { Squad, "press PlayerCardDraw[" + card + "].onClick", "press SubMenu_Player.ChoseMenuBtn" + (tab == 0 ? 3 : 2) };

    [Fact]
    public void SquadSwapSendsTheArangeAndThePreMatchLineUpSwapsToo()
    {
        var g = TestGame.SignedIn();
        g.Do(Squad, "press PlayerCardDraw[0].onClick", "press SubMenu_Player.ChoseMenuBtn1", "press PlayerCardDraw[7].onClick");
        Assert.Contains("\"arange\":{\"s\":\"b008\",\"lh\":\"b002\"", Assert.Single(g.Calls("set_arange")));
        Assert.Contains("SubMenu_Player/S/Name: گومز", g.Show());
        g.Do("press SubMenu_Player.SetActive False", "press SubMenu_FrMatc.Click", "wait 2", "press PreMatch.GoSub", "press PlayerCardDraw[1].onClick", "press PlayerCardDraw[8].onClick");
        string s = g.Show();
        Assert.Contains("Win_Arnge/LH/Name: لوپز", s);
        Assert.Contains("HomeSubRoot/PreMatchSubObj(Clone)/Nam: لوپز", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void AttributesHealAnInjuryRefillStaminaAndSellABenchPlayer()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => n["profile"]["gem"] = 15));
        g.Do(Open(11, 0));
        g.Do("press Win_Attributes.RecoverInjuri", "press Win_Attributes.RequestVedio");
        Assert.Contains("\"idplayer\":\"b016\",\"cost\":-76", Assert.Single(g.Calls("recovery_Injuri")));
        Assert.Contains("\"cost\":0,\"idplayer\":\"b016\",\"status\":4", Assert.Single(g.Calls("StatusUp")));
        string s = g.Show();
        Assert.DoesNotContain("InjuriLeftTime", s);
        Assert.Contains("RecoveryStmainaWin/FillCoin: 0", s);
        g.Do("press Win_Attributes.SetActive False");
        g.Do(Open(7, 0));
        g.Do("press Win_Attributes.StatusUpClick", "press Win_Attributes.SellPlayer", "wait 2");
        Assert.Contains("\"cost\":-10,\"idplayer\":\"b008\"", g.Calls("StatusUp")[1]);
        Assert.Contains("\"cost\":8278,\"idplayer\":\"b008\"", Assert.Single(g.Calls("SelPlayer")));
        s = g.Show();
        Assert.Contains("gemstxt: 5", s);
        Assert.Contains("coinstxt: 13,278", s);
        Assert.DoesNotContain("گومز", s);
        // 5 gems are too few for a silver's refill (10): the game refuses, nothing is sent
        g.Do(Open(7, 0));
        g.Do("press Win_Attributes.StatusUpClick");
        Assert.Contains("[msg] " + Key("msg_gem_nedded") + " [ok] [cancel]", g.Show());
        Assert.Equal(2, g.Calls("StatusUp").Length);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void EnergyPacksFillThePlayerThenLevelUpOpensTheClubLevelUp()
    {
        var g = TestGame.SignedIn(new() { ["post_energy_to_player"] = "{\"postenergy\":{\"type\":\"Silver\",\"energyCount\":0},\"energy\":420}" });
        g.Do(Open(7, 1));
        g.Do("press LevelUp_EnergyPack.Click", "press LevelUp_EnergyPack.Click");
        Assert.Contains("ApplayTxt: 2/420", g.Show());
        g.Do("press Win_Attributes.ApplayEnergy", "press Win_Attributes.levelup_player", "wait 4");
        Assert.Contains("\"idplayer\":\"b008\",\"energy\":2", Assert.Single(g.Calls("post_energy_to_player")));
        Assert.Contains("\"upcost\":2100", Assert.Single(g.Calls("levelup_player")));
        string s = g.Show();
        Assert.Contains("Win_Attributes/PL/Level: 72", s);
        Assert.Contains("Pack/count: 0", s);
        Assert.Contains("Win_LevelUp/Unit1: 500", s);
        Assert.Contains("leveltxt: 4", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void CraftAsksForASecondCardThenMergesTwoSilversIntoAGold()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => { foreach (var k in new[] { "speed", "pass", "resive", "servicepower", "serviceaccuracy" }) Player(n, "b008")[k] = 75; }));
        g.Do(Open(7, 1));
        g.Do("press Win_Attributes.CraftPlayer");
        Assert.Contains("[msg] " + Key("msg_noplayerselforcraft"), g.Show());
        Assert.Empty(g.Calls("CraftPlayer"));
        g.Do("press MsgCtrl.ok", "press PlayerCardDraw[0].onClick", "press Win_Attributes.CraftPlayer");
        Assert.Contains("\"idplayer\":\"b008\",\"craftidplayer\":\"b010\"", Assert.Single(g.Calls("CraftPlayer")));
        string s = g.Show();
        Assert.Contains("Win_Attributes/PL/TypeName: " + Key("text_player_gold"), s);
        Assert.DoesNotContain("لوپز", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void AZeroEnergyCardOffersAVideoForAnotherFreeCard()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => n["serverdata"]["PackData"][0]["packs"] = new JsonArray(0, 0, 0, 0)));
        g.Do("press PostEnergyChoseWin.DRAW", "press PostEnergyChoseWin.GoBronze", "press RandPackObj[0].Click");
        Assert.Contains("\"type\":\"Bronze\",\"count\":0,\"cost\":-500", Assert.Single(g.Calls("open_post_energy_pack")));
        Assert.Contains("PostEnergyChoseWin/help: با دیدن ویدیو", g.Show());
        g.Do("press RandPackObj[0].GoVedio", "press RandPackObj[1].Click", "wait 2");
        Assert.Contains("\"count\":0,\"cost\":0", g.Calls("open_post_energy_pack")[1]);
        string s = g.Show();
        Assert.Contains("PackBronze/count: 8", s);
        Assert.Contains("coinstxt: 4,500", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void TransferMarketSearchesByNameAndNationThenBuys()
    {
        var g = TestGame.SignedIn();
        g.Do("press FindPlayer.Init", "wait 1", "type FindPlayer.filter علی", "press FindPlayer.StartSearch");
        Assert.Contains("FindPlayer/root/BuyPlayerObj(Clone)/PC/Name: کریمی", g.Show());
        g.Do("press NationNode[5].Click");
        string s = g.Show();
        Assert.Equal(7, Count(s, "BuyPlayerObj(Clone)/Cost"));
        Assert.DoesNotContain("کریمی", s);
        g.Do("press BuyPlayerObj[0].StartBuy");
        var bought = g.Sent("BuyLocalPlayer")["player"];
        Assert.Equal("CHI", (string)bought["nation"]);
        s = g.Show();
        Assert.Contains("[msg] " + Key("msg_buyplayercomplet"), s);
        Assert.Equal(6, Count(s, "BuyPlayerObj(Clone)/Cost"));
        g.Do("press MsgCtrl.ok", "press FindPlayer.SetActive False", Squad);
        Assert.Contains("SubMenu_Player/Root/PlayerCardDraw(Clone)/Name: " + (string)bought["fr_nikname"], g.Show());
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void YoungPlayerSearchOffersFivePlayersOfThePostWhenDueAndOneIsBought()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenuTransfer.Show", "press WinFindYoungPlayer.StartFinding S", "wait 1");
        Assert.Contains("FindTargetTimeTxt: 11:59", g.Show());
        // the next day: 13 hours later
        var later = new TestGame(File.ReadAllText(Path.Combine(g.Dir, "prefs.json")),
            TestGame.Profile(n => { n["serverdata"]["now_unix"] = (int)n["serverdata"]["now_unix"] + 13 * 3600; n["profile"]["gem"] = 1000; }));
        later.Do("press SubMenuTransfer.Show");
        Assert.Equal(5, Count(later.Show(), "WinFindYoungPlayer/root/BuyPlayerObj(Clone)/Cost"));
        later.Do("press BuyPlayerObj[0].StartBuy");
        Assert.Contains("\"post\":\"S\"", Assert.Single(later.Calls("BuyLocalPlayer")));
        Assert.Equal(4, Count(later.Show(), "WinFindYoungPlayer/root/BuyPlayerObj(Clone)/Cost"));
        Assert.Empty(later.Errors());
    }

    [Fact]
    public void ShopSellsCoinsForGemsAndItemsForShopPointsButCashStaysUnpaid()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenu_Shop.draw", "press ShopItem[6].OnClick", "press ShopItem[19].OnClick", "press ShopItem[19].OnClick", "press ShopItem[0].OnClick", "wait 2");
        Assert.Contains("\"sku\":\"Coin1\",\"count\":1000,\"price\":10", Assert.Single(g.Calls("Applay_Coin_Buy")));
        Assert.Contains("\"sku\":\"ShopPint_Logo1\",\"price\":10", Assert.Single(g.Calls("Applay_shop_point_Buy"))); // then it is locked
        Assert.Empty(g.Calls("Applay_Gem_Buy"));
        string s = g.Show();
        Assert.Contains("coinstxt: 6,000", s);
        Assert.Contains("gemstxt: 30", s);
        Assert.Contains("[msg] " + Key("msg_networkproblem"), s);
        // paid, but the gems can't be applied: the game's panel retries or mails support
        File.Delete(Path.Combine(g.Dir, "cloudcode", "Applay_Gem_Buy.json"));
        BacktoryIap.PaidForTest = true;
        try { g.Do("press MsgCtrl.ok", "press ShopItem[0].OnClick"); } finally { BacktoryIap.PaidForTest = false; }
        Assert.Contains("msgnotapp", g.Show());
        File.WriteAllText(Path.Combine(g.Dir, "accounts.json"), "{\"Current\":\"u-ali\",\"Users\":[{\"UserId\":\"u-ali\",\"Username\":\"ali\"}]}");
        g.Do("press BuyCtrl.Msg_NotApplaCallBack", "press BuyCtrl.SendSupportMail");
        Assert.Equal(2, g.Calls("Applay_Gem_Buy").Length);
        Assert.Contains(g.Log, l => l.StartsWith("[cafebazaar] support mail"));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void MyClubBuysAndSetsAStadiumSetsALogoBuysTheCommentatorAndTheOldPickersWork()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => n["profile"]["gem"] = 1000));
        g.Do("press WindowsCtrl.Go_MyClubWine", "press MyClubeNode[3].Click", "press MyClubeObj[1].Click", "press MsgCtrl.ok", "press MyClubeObj[1].Click",
            "press MyClubeNode[1].Click", "press MyClubeObj[0].Click", "press MyClubeRep.Click", "press MsgCtrl.ok");
        var buys = g.Calls("Buyed_One_Item");
        Assert.Contains("\"item\":{\"sku\":\"Arena\",\"id\":\"2\"},\"gem\":-40", buys[0]);
        Assert.Contains("\"item\":{\"sku\":\"REP\",\"id\":\"1\"},\"gem\":-50", buys[1]);
        string s = g.Show();
        Assert.Contains("Arena/SelName: " + Key("Arena2"), s);
        Assert.Contains("Logo/SelName: " + Key("Logo1"), s);
        Assert.DoesNotContain("MyClubeRep", s);
        g.Do("press Win_Stadium.Show", "press Win_Stadium.Next", "press Win_Stadium.ChangeStadium",
            "press Win_ColorKit.Show", "press Win_ColorKit.SelHome 2", "press Win_ColorKit.ChangeLogo");
        var sets = g.Calls("set_team_data");
        Assert.Equal(new[] { "\"stadiumid\":\"2\"", "\"logoid\":\"1\"", "\"stadiumid\":\"2\"", "\"homeshirt\":\"K\"" }, sets.Select(l => Regex.Match(l, "\"(stadiumid|logoid|homeshirt)\":\"\\w+\"").Value));
        // every kit (13 clubs, 18 nations) has a name and a price; the one bought (C1) is unlocked, the others stay locked
        g.Do("press SubMenu_MuyClub.ShowKit");
        s = g.Show();
        Assert.Equal(31, Count(s, "MyClubeObj(Clone)/ItemName: "));
        Assert.Equal(31, Count(s, "MyClubeObj(Clone)/Cost: "));
        Assert.DoesNotContain("MyClubeObj(Clone)/Cost: 0", s);
        g.Do("press MyClubeObj[2].Click", "press MsgCtrl.ok");
        Assert.Contains("\"item\":{\"sku\":\"KitClub\",\"id\":\"C1_H\"},\"gem\":-10", g.Calls("Buyed_One_Item")[2]);
        Assert.Equal(30, Count(g.Show(), "MyClubeObj(Clone)/Cost: "));
        Assert.Empty(g.Errors());
    }

    // The art as a versioned project keeps it, with the engine's .meta file beside each picture: the kit list still shows each kit once.
    [Fact]
    public void MyClubListsEachKitOnceWhereMetadataFilesLieBesideTheArt()
    {
        var g = TestGame.SignedIn();
        string from = UnityEngine.Engine.ResourcesRoot, res = Path.Combine(g.Dir, "Resources");
        foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(res, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
            File.WriteAllText(to + ".meta", "fileFormatVersion: 2\n");
        }
        UnityEngine.Engine.ResourcesRoot = res;
        Game.Start();
        g.Do("wait 3", "press WindowsCtrl.Go_MyClubWine", "press SubMenu_MuyClub.ShowKit");
        Assert.Equal(31, Count(g.Show(), "MyClubeObj(Clone)/ItemName: "));
    }

    [Fact]
    public void NewClubNamesTheTeamThenGetsASquadWithItsBestArange()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => { n["newteam"] = true; n["profile"]["players"] = new JsonArray(); }));
        Assert.Contains("CoathHelp/Desc: سلام مربی", g.Show());
        g.Do("press CoathHelp.Next", "press CoathHelp.Next", "press CoathHelp.Next");
        Assert.Contains("Win_Club/TeamName: شاهین تهران", g.Show());
        g.Do("type Win_Club.TeamName Persepolis", "type Win_Club.Sologan Forward", "press Win_Club.setData", "wait 1");
        Assert.Contains("\"teamname\":\"Persepolis\",\"slogan\":\"Forward\"", Assert.Single(g.Calls("set_team_data")));
        Assert.Contains("CoathHelp/Desc: چندتا بازیکن برات پیدا کردم", g.Show());
        g.Do("press CoathHelp.Next");
        var offered = Names(g.Show(), "WinAddPlayer/");
        Assert.Equal(9, offered.Length);
        g.Do("press WinAddPlayer.UpdateTeam", "wait 1");
        var sent = g.Sent("AddPlayer");
        var post = sent["players"].AsArray().ToDictionary(p => (string)p["id"], p => (string)p["post"]);
        var arange = sent["arange"].AsObject().ToDictionary(a => a.Key, a => (string)a.Value);
        Assert.Equal(9, post.Count);
        Assert.Equal(7, arange.Values.Distinct().Count(post.ContainsKey));
        // the random squad's setter and libero, when it has them, play in their posts
        Assert.True(!post.ContainsValue("S") || post[arange["s"]] == "S");
        Assert.True(!post.ContainsValue("L") || post[arange["l"]] == "L");
        Assert.Contains("CoathHelp/Desc: خوبه, تیمت آمادست", g.Show());
        // the squad is the nine offered, seven of them on court
        g.Do(Squad);
        string s = g.Show();
        Assert.Equal(offered, Names(s, "SubMenu_Player/"));
        Assert.Equal(2, Count(s, "SubMenu_Player/Root/PlayerCardDraw(Clone)/Name: "));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void AFailedAddPlayerLeavesTheSquadEmptyAndTheRetryAddsTheNine()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => { n["newteam"] = true; n["profile"]["players"] = new JsonArray(); }));
        g.Do("press CoathHelp.Next", "press CoathHelp.Next", "press CoathHelp.Next", "press Win_Club.setData", "wait 1", "press CoathHelp.Next");
        string add = Path.Combine(g.Dir, "cloudcode", "AddPlayer.json"), body = File.ReadAllText(add);
        File.Delete(add);
        g.Do("press WinAddPlayer.UpdateTeam", "wait 1");
        Assert.Contains("[msg] " + Key("msg_networkproblem"), g.Show());
        Assert.Empty(MainMenuCtrl.Ins.user.teamdata.players);
        File.WriteAllText(add, body);
        g.Do("press MsgCtrl.ok", "press WinAddPlayer.UpdateTeam", "wait 1");
        Assert.Equal(9, MainMenuCtrl.Ins.user.teamdata.players.Count);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void FourFieldPlayersAndEightLiberosLoadAndTheBestArangePutsLiberosInTheLastPosts()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => { foreach (var id in new[] { "b007", "b008", "b009", "b010", "b011", "b012", "b016" }) Player(n, id)["post"] = "L"; }));
        Assert.Empty(g.Errors());
        Assert.Contains("[screen] MenuRoot, HomeRoot", g.Show());
        var a = MainMenuCtrl.Ins.user.BestArange();
        Assert.Equal(new[] { "b001", "b002", "b003", "b005" }, new[] { a.s, a.lh, a.ch, a.rh });
        Assert.Equal(3, new[] { a.oh, a.l, a.auotl }.Distinct().Count(id => MainMenuCtrl.Ins.user.teamdata.players.Exists(p => p.id == id && p.post == PlayerPost.L)));
    }

    [Fact]
    public void NewYearRetiresPlayersAged36AndBringsReplacements()
    {
        var g = TestGame.SignedIn(TestGame.Profile(n => { n["profile"]["dayofstart"] = 363; Player(n, "b010")["birth"] = 1983; }));
        g.Do("press SubMenu_FrMatc.Click", "wait 2", "press PreMatch.StartMatch", "wait 3", "key Escape", "press PuseMenu.Btn3Click", "wait 4");
        Assert.Single(g.Calls("endmatch_V2"));
        string s = g.Show();
        Assert.Contains("year: 2019", s);
        Assert.Contains("Win_NewYear/root/PlayerCardDraw(Clone)/Name: لوپز", s);
        Assert.Equal(1, Count(s, "Win_NewYear/root2/PlayerCardDraw(Clone)/Name"));
        g.Do("press Win_NewYear.UpdateTeam");
        Assert.Contains("\"retired\":[\"b010\"],\"newplayer\":[{", Assert.Single(g.Calls("retirement")));
        Assert.DoesNotContain("Win_NewYear", g.Show());
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void TrainingStepsGoInOrderAndTheLastGivesTheReward()
    {
        var g = TestGame.SignedIn();
        g.Do("press TrainigDrawNode[3].StartTrain", "wait 1");
        Assert.DoesNotContain("Train_", g.Show());
        g.Do("press TrainigDrawNode[0].StartTrain", "wait 1");
        Assert.Contains("Train_SRV_TR/Page0", g.Show());
        g.Do("press TrainigMsg.Click_Node", "press TrainigMsg.Click_Node", "wait 1", "press Trainctrl.SkipTrain");
        Assert.Contains("\"CurTrainig_Key\": \"RSV_TR\"", File.ReadAllText(Path.Combine(g.Dir, "prefs.json")));
        Assert.Empty(g.Errors());
        var end = new TestGame("{\"IsLogin\": 1, \"CurTrainig_Key\": \"END_TRAINING\"}");
        end.Do("press TrainigDrawNode[5].StartTrain");
        Assert.Single(end.Calls("end_training"));
        string s = end.Show();
        Assert.Contains("Win_Prize/Unit1: 1000", s);
        Assert.DoesNotContain("TrainMenuDraw", s);
        Assert.Empty(end.Errors());
    }

    // The mistakes the code checks for.

    [Fact]
    public void ServerGemRefusalsAskToGoToTheShopAndSpendNothing()
    {
        var g = TestGame.SignedIn(new() { ["StatusUp"] = "gemneeded", ["BuyLocalPlayer"] = "gemneeded", ["Buyed_One_Item"] = "gemneeded", ["Applay_Coin_Buy"] = "GemNeed" });
        string refusal = "[msg] " + Key("msg_gem_nedded") + " [ok] [cancel]";
        g.Do(Open(7, 0));
        g.Do("press Win_Attributes.StatusUpClick");
        Assert.Contains(refusal, g.Show());
        g.Do("press MsgCtrl.cancel", "press Win_Attributes.SetActive False", "press SubMenu_Player.SetActive False", "press FindPlayer.Init", "wait 1", "press NationNode[5].Click", "press BuyPlayerObj[0].StartBuy");
        Assert.Contains(refusal, g.Show());
        g.Do("press MsgCtrl.cancel", "press FindPlayer.SetActive False", "press WindowsCtrl.Go_MyClubWine", "press MyClubeNode[0].Click", "press MyClubeObj[1].Click", "press MsgCtrl.ok");
        Assert.Contains(refusal, g.Show());
        g.Do("press MsgCtrl.ok", "press ShopItem[6].OnClick");
        string s = g.Show();
        Assert.Contains(refusal, s);
        Assert.Contains("SubMenu_Shop", s);
        Assert.Contains("gemstxt: 40", s);
        foreach (var fn in new[] { "StatusUp", "BuyLocalPlayer", "Buyed_One_Item", "Applay_Coin_Buy" }) Assert.Single(g.Calls(fn));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void AKitTheServerRefusesForWantOfGemsStaysLockedAndCostsNothing()
    {
        var g = TestGame.SignedIn(new() { ["Buyed_One_Item"] = "gemneeded" });
        g.Do("press WindowsCtrl.Go_MyClubWine", "press Win_FcKit.Show", "press Win_FcKit.ChangeLogo", "wait 1");
        string s = g.Show();
        Assert.Contains("[msg] " + Key("msg_gem_nedded"), s);
        Assert.Contains("Win_FcKit/Donebtn: 40", s);
        Assert.Contains("MenuRoot/gemstxt: 40", s);
    }

    [Fact]
    public void LevelUpWithoutEnoughCoinIsRefused()
    {
        var g = TestGame.SignedIn(new() { ["levelup_player"] = "goldneded" });
        g.Do(Open(7, 1));
        g.Do("press Win_Attributes.levelup_player");
        Assert.Single(g.Calls("levelup_player"));
        string s = g.Show();
        Assert.Contains("[msg] " + Key("msg_coin_need"), s);
        Assert.Contains("Win_Attributes/PL/Level: 71", s);
        Assert.Contains("coinstxt: 5,000", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void TransferRefusesAPlayerAlreadyInTheTeamAndAFullSquad()
    {
        var g = TestGame.SignedIn(new() { ["BuyLocalPlayer"] = "playerinteam" });
        g.Do("press FindPlayer.Init", "wait 1", "type FindPlayer.filter علی", "press FindPlayer.StartSearch", "press BuyPlayerObj[0].StartBuy");
        Assert.Contains("[msg] " + Key("msg_playerinTeam"), g.Show());
        Assert.Empty(g.Calls("BuyLocalPlayer"));
        g.Do("press MsgCtrl.ok", "press NationNode[5].Click", "press BuyPlayerObj[0].StartBuy");
        Assert.Contains("[msg] " + Key("msg_playerinTeam"), g.Show());
        File.WriteAllText(Path.Combine(g.Dir, "cloudcode", "BuyLocalPlayer.json"), "maxteamSize");
        g.Do("press MsgCtrl.ok", "press BuyPlayerObj[0].StartBuy");
        string s = g.Show();
        Assert.Contains("[msg] " + Key("msg_maxteamSize"), s);
        Assert.Equal(7, Count(s, "BuyPlayerObj(Clone)/Cost"));
        Assert.Equal(2, g.Calls("BuyLocalPlayer").Length);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void ShopPointItemWithoutEnoughPointsIsRefused()
    {
        var g = TestGame.SignedIn(new() { ["Applay_shop_point_Buy"] = "ShopPointNeed" });
        g.Do("press SubMenu_Shop.draw", "press ShopItem[19].OnClick");
        Assert.Single(g.Calls("Applay_shop_point_Buy"));
        Assert.Contains("[msg] " + Key("msg_shoppoint_nedded"), g.Show());
        g.Do("press MsgCtrl.ok", "press ShopItem[19].OnClick");
        Assert.Equal(2, g.Calls("Applay_shop_point_Buy").Length);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void SellingRefusesAFirstTeamPlayerAndASquadOfTen()
    {
        var g = TestGame.SignedIn();
        g.Do(Open(0, 0));
        g.Do("press Win_Attributes.SellPlayer");
        Assert.Contains("[msg] " + Key("msg_sell_playerinfirstteam"), g.Show());
        g.Do("press MsgCtrl.ok", "press Win_Attributes.SetActive False");
        for (int i = 0; i < 3; i++) g.Do("press PlayerCardDraw[7].onClick", "press SubMenu_Player.ChoseMenuBtn3", "press Win_Attributes.SellPlayer");
        Assert.Equal(2, g.Calls("SelPlayer").Length);
        Assert.Contains("[msg] " + Key("msg_sellplayer_countunder10"), g.Show());
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void TrainingRewardTakenTwiceIsNotValid()
    {
        var g = new TestGame("{\"IsLogin\": 1, \"CurTrainig_Key\": \"END_TRAINING\"}", new() { ["end_training"] = "notvalid" });
        g.Do("press TrainigDrawNode[5].StartTrain");
        string s = g.Show();
        Assert.Contains("[msg] شما یک بار جایزه تمرین را دریافت کردید", s);
        Assert.DoesNotContain("Win_Prize", s);
        Assert.Contains("coinstxt: 5,000", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void LiberoStaysOffCourtInThePreMatchLineUp()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenu_FrMatc.Click", "wait 2", "press PreMatch.GoSub");
        // the setter can't take the libero's place, nor the libero a court place; the bench can
        g.Do("press PlayerCardDraw[0].onClick", "press PlayerCardDraw[5].onClick", "press PlayerCardDraw[0].onClick", "press PlayerCardDraw[5].onClick", "press PlayerCardDraw[0].onClick");
        string s = g.Show();
        Assert.Contains("Win_Arnge/S/Name: کریمی", s);
        Assert.Contains("Win_Arnge/L/Name: جعفری", s);
        g.Do("press PlayerCardDraw[7].onClick");
        Assert.Contains("Win_Arnge/L/Name: گومز", g.Show());
        Assert.Empty(g.Errors());
    }
}
