// The match, pause, an unfinished match, training drills and commentary, played as a player would, then the rules a point and a set rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    static Game_handlr H => Game_handlr.Ins;
    static int Points => H.PlayedMatch.sets.Sum(s => s.homeScore + s.awayScore);
    static List<int[]> Sets => H.PlayedMatch.sets.Select(s => new[] { s.homeScore, s.awayScore }).ToList();

    // Runs frames until the condition holds or the game time is up; says whether it held.
    static bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += Game.Dt)
        {
            if (done()) return true;
            Engine.Frame(Game.Dt);
        }
        return done();
    }

    // What the reporter says when a point is scored.
    const string Said = @"^\[audio\] (IN|OUT|OUT_SRV|Fail|Point_SRV)_\d+$";

    // Starts a friendly from the pre-match screen and waits out the intro and the line-ups (auto: the player's side plays itself).
    static readonly string[] ToLineUp = { "press WindowsCtrl.Go_FrendlyWin", "press SubMenu_FrMatc.Click", "wait 2", "press PreMatch.StartMatch", "wait 2" };
    static TestGame Friendly(TestGame g, bool auto = false)
    {
        g.Do(ToLineUp);
        H.HomeTeam.AutoController |= auto;
        return OnCourt(g);
    }
    static TestGame OnCourt(TestGame g)
    {
        Assert.True(Until(() => ButtonHandler.INS.movectrl.enabled, 30));
        return g;
    }

    // The match plays itself (the player's side too) to its end, "continue" pressed after each set;
    // each point adds one to one side. Returns the sets as they stood.
    static List<int[]> PlayToTheEnd(TestGame g)
    {
        H.HomeTeam.AutoController = true;
        var sets = Sets;
        Assert.True(Until(() =>
        {
            if (ButtonHandler.INS.EndSet.gameObject.activeInHierarchy) g.Do("press EndSet.Continue");
            var now = Sets;
            if (now.Count == 0) return true;
            Assert.InRange(now.Sum(s => s.Sum()) - sets.Sum(s => s.Sum()), 0, 1);
            sets = now;
            return false;
        }, 1500));
        return sets;
    }

    // The result sent to the server agrees with the sets: each ended at match point with a 2-point lead, and one side won 3.
    static void Sent(TestGame g, List<int[]> sets)
    {
        var sent = g.Sent("endmatch_V2");
        int won = sets.Count(s => s[0] > s[1]);
        Assert.Equal(won, (int)sent["setWIN"]);
        Assert.Equal(sets.Count - won, (int)sent["SetLoss"]);
        Assert.Equal(3, Math.Max(won, sets.Count - won));
        foreach (var s in sets) Assert.Equal(Math.Max(H.MaxPoint, s.Min() + 2), s.Max());
    }

    [Fact]
    public void FriendlyIsPlayedToItsEndAndItsResultSent()
    {
        var g = TestGame.SignedIn();
        g.Do(ToLineUp);
        Assert.Contains("LineUp/AwayName: طوفان خزر", g.Show());
        OnCourt(g);
        // the player's server: a jump serve let go at 80% of the bar, aimed with the stick
        Assert.True(Until(() => H.HomeTeam.MyTeam.ActionState == TeamState_Action.P_Servicing, 5));
        g.Do("stick U", "press ButtonHandler.Btn_Down 1");
        Until(() => ButtonHandler.INS.Button1_press_rate >= 80, 1);
        g.Do("press ButtonHandler.Btn_Up 1", "stick Non");
        Assert.Equal(TeamState_Action.JumpServicing, H.HomeTeam.MyTeam.ActionState);
        Assert.True(Until(() => H.MatchSTRING.Contains("M-SRV"), 2));
        var sets = PlayToTheEnd(g);
        Sent(g, sets);
        Assert.True(sets.Sum(s => s[0]) > 0 && sets.Sum(s => s[1]) > 0);
        Assert.Contains("[screen] MenuRoot", g.Show());
        Assert.DoesNotContain(g.Log, l => Regex.IsMatch(l, Said));      // the reporter is sold in the shop
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void EscapeOpensThePauseMenuWhichResumesOrForfeitsZeroThree()
    {
        var g = Friendly(TestGame.SignedIn());
        g.Do("key Escape");
        Assert.True(ButtonHandler.INS.Puse_Menu.gameObject.activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        g.Do("press PuseMenu.Btn1Click");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ButtonHandler.INS.Puse_Menu.gameObject.activeInHierarchy);
        g.Do("key Escape", "press PuseMenu.Btn3Click", "wait 2");
        Assert.Contains("\"setWIN\":0,\"SetLoss\":3", g.Calls("endmatch_V2").Single());
        Assert.False(H.GamePlayRoot.activeInHierarchy);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void UnfinishedMatchResumesAtItsScoreAndIsPlayedToItsEnd()
    {
        string state = "{\"PlayedMatch\": {\"home\": \"5b0f1c2e9a7d4e0001\", \"away\": \"5b2a1d3f8e4c7a0002\", \"sets\": [{\"setNUM\": 0, \"homeScore\": 5, \"awayScore\": 3}, "
            + "{\"setNUM\": 1, \"homeScore\": 6, \"awayScore\": 8}, {\"setNUM\": 2, \"homeScore\": 4, \"awayScore\": 1}]}, \"MatchType\": \"Franly\", \"CurTorID\": \"-1\", \"LastScoredTeam\": \"HomeTeam\"}";
        var g = new TestGame("{\"IsLogin\": 1, \"LastGameState\": " + JsonSerializer.Serialize(state) + "}");
        g.Do("press Win_NotCompletMatch.Contenu", "press PreMatch.StartMatch", "wait 2");
        H.HomeTeam.AutoController = true;
        OnCourt(g);
        Assert.Equal(("4-1", "1", "1"), (ButtonHandler.INS.ScoreBoard.CurPoint.text, ButtonHandler.INS.ScoreBoard.HSet.text, ButtonHandler.INS.ScoreBoard.ASet.text));
        var sets = PlayToTheEnd(g);
        Assert.Equal(new[] { new[] { 5, 3 }, new[] { 6, 8 } }, sets.Take(2));
        Sent(g, sets);
        Assert.Equal("NULL", PlayerPrefs.GetString("LastGameState", "NULL"));
    }

    [Fact]
    public void EachTrainingDrillIsATrainingMatchThatCountsItsResultsThenGoesBackToTheMenu()
    {
        var g = TestGame.SignedIn();
        var keys = new[] { TrainLevelKey.SRV_TR, TrainLevelKey.RSV_TR, TrainLevelKey.PAS_TR, TrainLevelKey.SPK_TR, TrainLevelKey.BLK_TR, TrainLevelKey.END_TRAINING };
        for (int i = 0; i < 5; i++)
        {
            g.Do($"press TrainigDrawNode[{i}].StartTrain", "wait 1", "press TrainigMsg.Click_Node", "press TrainigMsg.Click_Node");
            Assert.Equal((MatchType.training, keys[i]), (H.MatchType, H.TrainigKey));
            // the player presses button 1 and lets go at 80% of the bar, about every second and a half
            for (int k = 0; k < 200 && H.GamePlayRoot.activeInHierarchy; k++)
            {
                g.Do("press ButtonHandler.Btn_Down 1");
                Until(() => ButtonHandler.INS.Button1_press_rate >= 80, 0.6f);
                g.Do("press ButtonHandler.Btn_Up 1", "wait 1");
            }
            Assert.Equal(i == 4 ? "1/1" : "3/3", ButtonHandler.INS.ResultShow.Txt.text);
            Assert.Equal(keys[i + 1].ToString(), PlayerPrefs.GetString("CurTrainig_Key"));
        }
        Assert.Contains("[screen] MenuRoot", g.Show());
        // left as the code has them: a serve into the net (no side to defend it) and the serve started after the drill has left the court
        Assert.All(g.Errors(), e => Assert.Matches("Rest_Point_Post|Coroutine couldn't be started", e));
    }

    [Fact]
    public void TheBoughtReporterCommentsOnEveryPoint()
    {
        var g = Friendly(TestGame.SignedIn(TestGame.Profile(n => n["profile"]["buy_goods"] = new JsonArray(new JsonObject { ["Sku"] = "REP" }))), auto: true);
        for (int p = 1; p <= 3; p++)
        {
            int from = g.Log.Count;
            Assert.True(Until(() => { if (Points < p) from = g.Log.Count; return Points == p; }, 60));
            g.Do("wait 1.5");
            Assert.Contains(g.Log.Skip(from), l => Regex.IsMatch(l, Said));
        }
    }

    // Between points the ball is thrown by hand: where it comes down, and for an out ball who touched it last, give the point (home plays on court A, x < 0).
    [Fact]
    public void APointGoesByWhereTheBallComesDownAndWhoTouchedItLast()
    {
        var g = Friendly(TestGame.SignedIn());
        var cases = new (Vector3 from, Vector3 to, float alpha, TeamName last, int[] score)[]
        {
            (new Vector3(-3, 3, 0), new Vector3(4, 0.1f, 2), 30, TeamName.HomeTeam, new[] { 1, 0 }),          // in, on B's side
            (new Vector3(-3, 3, 0), new Vector3(-8, 0.1f, -4), 30, TeamName.HomeTeam, new[] { 1, 1 }),        // in, on A's own side
            (new Vector3(-3, 3, 0), new Vector3(9.6f, 0.1f, 0), 30, TeamName.HomeTeam, new[] { 1, 2 }),       // out past B's end line
            (new Vector3(3, 3, 0), new Vector3(-4, 0.1f, 5.2f), 30, TeamName.AwayTeam, new[] { 2, 2 }),       // out past the side line
            (new Vector3(-1.5f, 0.5f, 2), new Vector3(2, 0.1f, 2), 5, TeamName.HomeTeam, new[] { 2, 3 }),     // under the net, though it comes down in B
        };
        foreach (var c in cases)
        {
            H.CancelInvoke();
            Ball.Ins.OffFlow();
            Ball.Ins.transform.position = c.from;
            (H.LastTouthBallTeam, H.LastBallSate) = (c.last, BallState.InGame);
            Ball.Ins.SendToPos(c.to, c.alpha, -9.8f);
            Assert.True(Until(() => H.LastBallSate != BallState.InGame, 5));
            Assert.Equal(c.score, Sets[0]);
        }
        // a player's hands are up for a spike: a ball dropping past his chest comes down on his side
        H.CancelInvoke();
        var hitter = H.HomeTeam.MyTeam.TeamPlayer[1];
        hitter.moveCtrl.JumpToPos(H.ZoneA.Attack[2]);
        hitter.Play_data.next_technique = H.HomeTeam.Tctrl.GetTechnique("Spk_Up");
        hitter.RunAction();
        Ball.Ins.transform.position = hitter.transform.position + new Vector3(0, 1.8f, 0);
        (H.LastTouthBallTeam, H.LastBallSate, Ball.Ins.UnderToor) = (TeamName.AwayTeam, BallState.InGame, false);
        Ball.Ins.SendToPos(hitter.transform.position + new Vector3(-0.3f, 0.1f, 0), 5, -9.8f);
        Assert.True(Until(() => H.LastBallSate != BallState.InGame, 5));
        Assert.Equal(new[] { 2, 4 }, Sets[0]);
        // a block: the blocker's side touched it last and it comes back down on the attacker's side
        H.CancelInvoke();
        var blocker = H.AwayTeam.MyTeam.TeamPlayer[2];
        blocker.transform.position = new Vector3(0.7f, 0, 0);
        blocker.Play_data.Physics_ctrl.ActiveBlack();
        Ball.Ins.transform.position = new Vector3(-2, 2.9f, 0);
        (H.LastTouthBallTeam, H.LastBallSate) = (TeamName.HomeTeam, BallState.InGame);
        Ball.Ins.SendToPos(new Vector3(6, 0.1f, 0), 2, -9.8f);
        Assert.True(Until(() => H.LastTouthBallTeam == TeamName.AwayTeam, 1));
        Assert.True(Ball.Ins.LastBallWay.fallpos.x < 0);
    }

    // A wave serve: the first 30% of the bar sends the ball half the service board past the server, the other 70% the rest (1.5 m scatter).
    [Fact]
    public void AWaveServeGoesAsFarAsTheBarWasFilled()
    {
        var g = Friendly(TestGame.SignedIn());
        Assert.True(Until(() => H.HomeTeam.MyTeam.ActionState == TeamState_Action.P_Servicing, 5));
        float x = H.HomeTeam.MyTeam.TeamPlayer[0].transform.position.x, board = H.GamePlayBalanceCtrl.MaxServiceBoard;
        g.Do("press ButtonHandler.Btn_Down 2");
        Until(() => ButtonHandler.INS.Button2_press_rate >= 40, 1);
        float rate = ButtonHandler.INS.Button2_press_rate;
        g.Do("press ButtonHandler.Btn_Up 2");
        Assert.True(Until(() => H.MatchSTRING.Contains("M-SRV"), 3));
        Assert.InRange(Ball.Ins.LastBallWay.fallpos.x - x, board / 2 + board / 2 * (rate - 30) / 70 - 2, board / 2 + board / 2 * (rate - 30) / 70 + 2);
    }

    // A set goes on past match point till one side leads by two; then the set's result shows and the next set swaps the courts.
    [Fact]
    public void ASetGoesOnPastMatchPointTillOneSideLeadsByTwo()
    {
        var g = Friendly(TestGame.SignedIn(), auto: true);
        string points = "HHHHAAAAHAHH";                 // 4-4, then 5-4, 5-5, 6-5, 7-5
        for (int i = 0; i < points.Length; i++)
        {
            H.TakePoint(points[i] == 'H' ? TeamName.HomeTeam : TeamName.AwayTeam);
            g.Do("wait 2.5");
            Assert.Equal(i == points.Length - 1, ButtonHandler.INS.EndSet.gameObject.activeInHierarchy);
        }
        Assert.Equal("7-5", ButtonHandler.INS.EndSet.Sets.text.Trim());
        g.Do("press EndSet.Continue");
        Assert.Equal((PlayCourt.CourtB, "1", "0-0"), (H.HomeTeam.MyTeam.MyCourt, ButtonHandler.INS.ScoreBoard.HSet.text, ButtonHandler.INS.ScoreBoard.CurPoint.text));
    }
}
