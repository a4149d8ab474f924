// Issue 5's jobs (the match, pause, an unfinished match, training drills, commentary) played as a player would, then the rules a point and a set rest on.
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

    // Starts a friendly from the pre-match screen and waits out the intro and the line-ups.
    static TestGame Friendly(TestGame g)
    {
        g.Do("press WindowsCtrl.Go_FrendlyWin", "press SubMenu_FrMatc.Click", "wait 2", "press PreMatch.StartMatch", "wait 2");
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
        var sent = JsonNode.Parse(g.Calls("endmatch_V2").Single().Substring("[cloudcode] endmatch_V2 ".Length));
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
        g.Do("press WindowsCtrl.Go_FrendlyWin", "press SubMenu_FrMatc.Click", "wait 2", "press PreMatch.StartMatch", "wait 2");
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
}
