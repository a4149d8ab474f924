// Friendly matches, user tournaments, national league, daily league and leaderboards, played as a player would, then the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class RecordsTests
{
    // the match itself is the gameplay's: it is left from the pause menu (a 0-3 loss for the player's side)
    static readonly string[] Forfeit = { "press PreMatch.StartMatch", "wait 2", "key Escape", "press PuseMenu.Btn3Click", "wait 2" };

    // the values show prints for the objects whose path ends so
    static string[] Values(string show, string path) =>
        show.Split('\n').Where(l => l.Contains(path + ": ")).Select(l => l.Substring(l.IndexOf(path + ": ") + path.Length + 2).Trim()).ToArray();

    static tornoment Saved(string key)
    {
        var t = new tornoment();
        t.init_with_json(JSON.Parse(PlayerPrefs.GetString(key)));
        return t;
    }

    static void Won(Match m)
    {
        for (int i = 0; i < 3; i++) m.sets.Add(new Set(i, 5, 1));
    }

    [Fact]
    public void FriendlyFindsAnOpponentThenKeepsTheRewardAndTheHistory()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenu_FrMatc.Click", "wait 1");
        string s = g.Show();
        Assert.Equal(new[] { "شاهین تهران", "طوفان خزر" }, Values(s, "PreMatch/HomeNam").Concat(Values(s, "PreMatch/AwayNam")));
        Assert.Equal(14, Values(s, "PreMatchSubObj(Clone)/Nam").Length);
        g.Do(Forfeit);
        g.Do("press Win_GameHistory.Draw false");
        s = g.Show();
        Assert.Equal(new[] { "5,150" }, Values(s, "coinstxt"));
        Assert.Equal(new[] { "3-1", "2-3", "0-3" }, Values(s, "GameHistoryObj(Clone)/Result"));
        Assert.Equal(new[] { "4" }, Values(s, "TotalLoss"));
        Assert.DoesNotContain("[loading]", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void TournamentsCreateJoinPlayShowTheTableAndGiveTheRewardWhenTheTimeIsOver()
    {
        var g = TestGame.SignedIn();
        g.Do("press WindowsCtrl.Go_TouarnamentWin", "press Win_ListTournament.SHOW", "type Win_ListTournament.searchbox جام", "press Win_ListTournament.search_with_name");
        string s = g.Show();
        Assert.Contains("\"name\":\"جام\"", g.Calls("tornoment_list").Last());
        Assert.Equal(new[] { "قهرمانان شمال", "جام ستاره‌ها" }, Values(s, "TournamentListObj(Clone)/name"));
        g.Do("press TournamentListObj[0].onInfClick");
        Assert.Equal(new[] { "parsa.k", "amir.block" }, Values(g.Show(), "InInfoListObj(Clone)/Nametxt"));
        g.Do("press Win_CreateTournament.SHOW", "type Win_CreateTournament.nametext جام شاهین", "press Win_CreateTournament.create", "press MsgCtrl.ok",
            "press Win_ListTournament.SHOW", "press TournamentListObj[0].onJoinClick", "wait 1");
        s = g.Show();
        Assert.Equal(new[] { "جام بهار", "لیگ دوستان", "جام شاهین", "قهرمانان شمال" }, Values(s, "MyTournamentObj(Clone)/tournamenttime"));
        Assert.Equal(new[] { "30" }, Values(s, "gemstxt"));
        g.Do("press MyTournamentObj[0].Click", "press TorurmntMatchObj[0].Click");
        g.Do(Forfeit);
        Assert.Contains("\"matchid\":4,\"torlevel\":0,\"sets\":[{\"setNUM\":0,\"homeScore\":0,\"awayScore\":5}", g.Calls("set_tornoment_result_V2").Single());
        g.Do("press SubMenu_TornumnetMatch.CaclAndShowTable", "press SubMenu_TornumnetMatch.ShowResults");
        s = g.Show();
        Assert.Equal(new[] { "0-3", "3-2", "Play Game" }, Values(s, "TorurmntMatchObj(Clone)/result"));
        Assert.Equal(new[] { "6", "3", "3", "1", "30", "15", "18", "7" }, Values(s, "Tournament_Table(Clone)/SetW").Concat(Values(s, "Tournament_Table(Clone)/PointW")));
        Assert.Equal(12, Values(s, "ResultsObj(Clone)/HomeUsername").Length);
        // the server's table has ended: opening it shows the ranks, then the reward takes it away
        string f = Path.Combine(g.Dir, "cloudcode", "get_tornoment.json");
        File.WriteAllText(f, File.ReadAllText(f).Replace("1529996400", "1529900000"));
        g.Do("press MyTournamentObj[0].Click", "wait 1");
        Assert.Equal(new[] { "1000", "500", "0", "0" }, Values(g.Show(), "Tournament_reward_obj(Clone)/reward"));
        g.Do("press SubMenu_TornumnetReward.GetReward", "wait 1");
        s = g.Show();
        Assert.Contains("\"rank\":3", g.Calls("take_tornoment_reward").Single());
        Assert.DoesNotContain("جام بهار", Values(s, "MyTournamentObj(Clone)/tournamenttime"));
        Assert.DoesNotContain("[loading]", s);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void AWaitingTournamentRefreshedOnceItsMatchesAreMadeShowsThem()
    {
        var g = TestGame.SignedIn();
        string f = Path.Combine(g.Dir, "cloudcode", "get_tornoment.json"), full = File.ReadAllText(f);
        // the server has not drawn its matches yet, then has
        File.WriteAllText(f, full.Replace("\"matchs\"", "\"matchs\": [], \"old\""));
        g.Do("press WindowsCtrl.Go_TouarnamentWin", "press MyTournamentObj[0].Click", "wait 1");
        Assert.Equal(new[] { "جام بهار" }, Values(g.Show(), "Win_TournamentInf/tournamentName"));
        File.WriteAllText(f, full);
        g.Do("press Win_TournamentInf.get_user_profile", "wait 1");
        Assert.Equal(new[] { "Play Game", "3-2", "Play Game" }, Values(g.Show(), "TorurmntMatchObj(Clone)/result"));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void HoldingTheAKeyInTheCreateWindowAsksTheServerOnce()
    {
        var g = TestGame.SignedIn(new Dictionary<string, string> { ["create_tornoment"] = "ManyOpenTor" });
        g.Do("press WindowsCtrl.Go_TouarnamentWin", "press Win_CreateTournament.SHOW", "type Win_CreateTournament.nametext جام شاهین");
        for (int i = 0; i < 5; i++) { Input.Press(KeyCode.A); Game.Frames(1); }
        g.Do("wait 1");
        Assert.Single(g.Calls("create_tornoment"));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void NationalLeagueCreatesARoundRobinOfSixteenNationsAndKeepsAPlayedMatch()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenuNationalLeuge.Show", "press SubMenuNationalLeuge.DrawTournoment", "press NationalLegue_Tor.Create");
        var t = Saved("NationalLeague_Level1");
        Assert.Equal(16, t.joineduserid.Distinct().Count());
        Assert.Equal(120, t.matchs.Select(m => string.Join("-", new[] { m.home, m.away }.OrderBy(x => x))).Distinct().Count());
        Assert.All(t.joineduserid, n => Assert.Equal(3, t.matchs.Count(m => m.torlevel == 1 && (m.home == n || m.away == n))));
        Assert.Equal(new[] { "آرژانتین", "آلمان", "آمریکا" }, Values(g.Show(), "TorurmntMatchObj(Clone)/username"));
        g.Do("press TorurmntMatchObj[0].Click");
        g.Do(Forfeit);
        Assert.Equal(new[] { "0-3", "Play Game", "Play Game" }, Values(g.Show(), "TorurmntMatchObj(Clone)/result"));
        Assert.Equal(3, Saved("NationalLeague_Level1").matchs.Single(m => m.sets.Count > 0 && m.home == "IRI" && m.away == "ARG").sets.Count);
        // the last round opens with AUS-IRI: the player is Iran away, and its forfeit is Iran's loss
        var nl = WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Tor_Ctrl;
        nl.Level1.matchs.Where(m => m.matchid < 97 && m.sets.Count == 0).ToList().ForEach(Won);
        nl.saveTor();
        g.Do("press SubMenuNationalLeuge.DrawTournoment", "press TorurmntMatchObj[0].Click");
        string s = g.Show();
        Assert.Equal(new[] { "استرالیا", "ایران" }, Values(s, "PreMatch/HomeNam").Concat(Values(s, "PreMatch/AwayNam")));
        g.Do(Forfeit);
        s = g.Show();
        Assert.Equal(new[] { "استرالیا", "فرانسه", "روسیه" }, Values(s, "TorurmntMatchObj(Clone)/username"));
        Assert.Equal(new[] { "loss" }, Values(s, "TorurmntMatchObj(Clone)/state"));
        var r = Saved("NationalLeague_Level1").matchs.Single(m => m.matchid == 97).MatchResultState();
        Assert.Equal(("AUS", 3, 0), (nl.Level1.matchs[96].home, r.HomeSetWins, r.AwaySetWins));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void KnockoutPairsEachGroupWinnerWithTheOtherGroupsRunnerUpAndKeepsItsOwnResult()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenuNationalLeuge.Show", "press SubMenuNationalLeuge.DrawTournoment", "press NationalLegue_Tor.Create");
        var nl = WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Tor_Ctrl;
        nl.Level1.matchs.ForEach(Won);
        nl.saveTor();
        // group A: IRI beat GER, ARG beat GER; IRI-ARG is left to play. Group B is simulated.
        foreach (var (gr, ids) in new[] { (nl.Level2_G1, new[] { "IRI", "ARG", "GER" }), (nl.Level2_G2, new[] { "USA", "AUS", "ITA" }) })
        {
            gr.id = "NL_Level2";
            gr.creatoruserid = ids[0];
            gr.joineduserid.AddRange(ids);
            gr.matchs.AddRange(new[] { new Match(ids[0], ids[1], 1, 1), new Match(ids[0], ids[2], 2, 1), new Match(ids[1], ids[2], 3, 1) });
        }
        Won(nl.Level2_G1.matchs[1]);
        Won(nl.Level2_G1.matchs[2]);
        nl.saveTorLevel2();
        g.Do("press SubMenuNationalLeuge.DrawTournoment", "press TorurmntMatchObj[0].Click");
        g.Do(Forfeit);
        var k = Saved("NationalLeague_zarbdari").matchs;
        Assert.Equal(("ARG", "IRI"), (k[0].home, k[1].away));
        Assert.Contains(k[0].away, new[] { "USA", "AUS", "ITA" });
        Assert.NotEqual(k[0].away, k[1].home);
        // the game started again loads the knockout, and its match's result is kept in it
        g = new TestGame(File.ReadAllText(Path.Combine(g.Dir, "prefs.json")));
        g.Do("press SubMenuNationalLeuge.Show", "press SubMenuNationalLeuge.DrawTournoment", "press TorurmntMatchObj[0].Click");
        g.Do(Forfeit);
        Assert.Equal(new[] { 0, 3 }, Saved("NationalLeague_zarbdari").matchs.Select(m => m.sets.Count));
        Assert.All(Saved("NationalLeague_Level1").matchs, m => Assert.Equal(5, m.sets[0].homeScore));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void ALeagueLostInTheFirstStageOffersANewOne()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenuNationalLeuge.Show", "press SubMenuNationalLeuge.DrawTournoment", "press NationalLegue_Tor.Create");
        var nl = WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Tor_Ctrl;
        // Iran loses every match, the last one (its first, IRI-ARG) left to play
        foreach (var m in nl.Level1.matchs.Skip(1))
            for (int i = 0; i < 3; i++) m.sets.Add(new Set(i, m.home == "IRI" ? 1 : 5, m.home == "IRI" ? 5 : 1));
        nl.saveTor();
        g.Do("press SubMenuNationalLeuge.DrawTournoment", "press TorurmntMatchObj[0].Click");
        g.Do(Forfeit);
        Assert.Equal("Null", PlayerPrefs.GetString("NationalLeague_Level1", "Null"));
        Assert.True(nl.CreateRoot.activeInHierarchy);
        g.Do("press NationalLegue_Tor.Create");
        Assert.Equal(new[] { "Play Game", "Play Game", "Play Game" }, Values(g.Show(), "TorurmntMatchObj(Clone)/result"));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void DailyLeagueListsTodaysMatchesPlaysOneSideAndOffersRevengeAfterAVideo()
    {
        var g = TestGame.SignedIn();
        g.Do("press SubMenuNationalLeuge.Show");
        Assert.Equal(new[] { "ایران", "لهستان" }, Values(g.Show(), "DayMatchObj(Clone)/Team1"));
        g.Do("press DayMatchObj[0].SelThisMatch", "press DayMatchSelTeam.ShowHomePlayer");
        string s = g.Show();
        Assert.Equal(new[] { "برزیل" }, Values(s, "DayMatchSelTeam/Team2"));
        Assert.Equal(7, s.Split('\n').Count(l => l.Contains("/LineUpShow/Players") && l.Contains("/Name: ")));
        g.Do("press DayMatchSelTeam.SelHome", "wait 1");
        Assert.Equal(new[] { "4,900" }, Values(g.Show(), "coinstxt"));
        g.Do(Forfeit);
        Assert.Contains("\"setWin\":0,\"setLos\":3", g.Calls("SetDayMatchResult").Single());
        DayMatchObj Row() => Object.FindObjectsOfType<DayMatchObj>().Single(d => d.Team2.text == "برزیل");
        Assert.True(Row().Vedio.activeInHierarchy);
        g.Do("press DayMatchObj[0].Requestvedio", "wait 1");
        Assert.True(Row().RevengeRoot.activeInHierarchy);
        g.Do("press DayMatchObj[0].Revange", "press DayMatchSelTeam.SelHome");
        Assert.Equal(2, g.Calls("Start_DayMatch").Length);
        Assert.Equal(new[] { "ایران" }, Values(g.Show(), "PreMatch/HomeNam"));
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void LeaderboardsShowAroundMeTopTodayAndYesterdayAndARowOpensItsProfile()
    {
        var g = new TestGame();
        g.Do("type Authorization.RegisterUsername ali", "type Authorization.RegisterEmail ali@mail.com", "type Authorization.RegisterPassword pass12",
            "type Authorization.RegisterRe_Password pass12", "press Authorization.Register", "wait 1", "press LeaderBoard_manager.LoadAroundMe 3", "wait 1");
        string s = g.Show();
        Assert.Contains("ali", Values(s, "root/RankObjDraw(Clone)/UserName"));
        g.Do("press LeaderBoard_manager.Load_TOP_Total 50", "wait 1");
        Assert.Equal(6, Values(g.Show(), "root/RankObjDraw(Clone)/Rank").Length);
        g.Do("press LeaderBoard_manager.Load_TOP_Today", "wait 1");
        s = g.Show();
        Assert.Equal(new[] { "sina_volley", "milad_77" }, Values(s, "root_dayLeaderboadr/RankObjDraw(Clone)/UserName"));
        Assert.Equal(new[] { "5" }, Values(s, "MyTodayRank/Rank"));
        Assert.Empty(Values(s, "mainLeaderBoard/root/RankObjDraw(Clone)/Rank"));
        g.Do("press LeaderBoard_manager.Load_TOP_YesterDay", "wait 1");
        s = g.Show();
        Assert.Equal(new[] { "500", "300" }, Values(s, "RankObjDraw(Clone)/Coin"));
        g.Do("press RankObjDraw[1].ShowProfile", "wait 1");
        Assert.Equal("[cloudcode] get_other_user_profile {\"userid\":\"5b1f0c2e9a7d4e04\"}", g.Calls("get_other_user_profile").Single());
        Assert.NotEmpty(Values(g.Show(), "FrendlyMathOppTeamProfile/TeamName"));
        Assert.Empty(g.Errors());
    }

    [Theory]
    [InlineData("find_friendly_opp_team", "no_opp", "press SubMenu_FrMatc.Click", "حریفی پیدا نشد")]
    [InlineData(null, null, "press Win_CreateTournament.SHOW|press Win_CreateTournament.create", "نام تورنمنت را وارد کنید")]
    [InlineData("create_tornoment", "gemneeded", "press Win_CreateTournament.SHOW|type Win_CreateTournament.nametext جام|press Win_CreateTournament.create", "الماس کافی ندارید")]
    [InlineData("create_tornoment", "ManyOpenTor", "press Win_CreateTournament.SHOW|type Win_CreateTournament.nametext جام|press Win_CreateTournament.create", "تعداد تورنمنت‌های باز شما زیاد است")]
    [InlineData("join_tornoment", "full", "press Win_ListTournament.SHOW|press TournamentListObj[0].onJoinClick", "ظرفیت تورنمنت پر است")]
    [InlineData("Start_DayMatch", "costneeded", "press SubMenuNationalLeuge.Show|press DayMatchObj[1].SelThisMatch|press DayMatchSelTeam.SelAway", "سکه کافی ندارید")]
    public void AMistakeShowsItsMessageAndNothingGoesOn(string fn, string body, string lines, string msg)
    {
        var g = TestGame.SignedIn(fn == null ? null : new Dictionary<string, string> { [fn] = body });
        g.Do(lines.Split('|'));
        string s = g.Show();
        Assert.Contains("[msg] " + msg, s);
        Assert.DoesNotContain("PreMatch", s.Split('\n')[0]);
        Assert.Empty(g.Calls("applay_achievement"));
        Assert.Equal(new[] { "40" }, Values(s, "gemstxt"));
        Assert.Empty(g.Errors());
    }
}
