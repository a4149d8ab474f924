/*
 * Pause menu for gameplay. Opening it freezes game time and disables the movement controller, and
 * resuming restores both. One button only shows a coming-soon message. Quitting either goes back
 * to the menu for training, or hands a lost result for the current match to WindowsCtrl.
 */
using MeldarioMultiLanguage;
using UnityEngine;
using UnityEngine.Analytics;

public class PuseMenu : MonoBehaviour
{

    public void StartAndShow()
    {
        // Time.timeScale stays 0 until Btn1Click or Btn3Click sets it back to 1.
        Time.timeScale = 0;
        gameObject.SetActive(true);
        ButtonHandler.INS.movectrl.enabled = false;
    }

    public void Btn1Click()
    {
        Time.timeScale = 1f;
        gameObject.SetActive(false);
        ButtonHandler.INS.movectrl.enabled = true;
    }

    public void Btn2Click()
    {
        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("ComingSoon"), MsgBoxType.info, gameObject, true);
    }

    public void Btn3Click()
    {
        // Time scale is global, so it is restored before leaving; otherwise the next screen would
        // stay frozen.
        Time.timeScale = 1;
        gameObject.SetActive(false);


        if (Game_handlr.Ins.MatchType != MatchType.training)
        {
            var M = new Match();
            if (Game_handlr.Ins.PlayerTeam == Game_handlr.Ins.HomeTeam)
            {
                // When the player is home, each of the three sets gets 0 in the second argument
                // and MaxPoint in the third. The else branch swaps these, so the zero always lands
                // on the player's side.
                M.sets.Add(new Set(0, 0, Game_handlr.Ins.MaxPoint));
                M.sets.Add(new Set(1, 0, Game_handlr.Ins.MaxPoint));
                M.sets.Add(new Set(2, 0, Game_handlr.Ins.MaxPoint));
            }
            else
            {
                M.sets.Add(new Set(0, Game_handlr.Ins.MaxPoint, 0));
                M.sets.Add(new Set(1, Game_handlr.Ins.MaxPoint, 0));
                M.sets.Add(new Set(2, Game_handlr.Ins.MaxPoint, 0));
            }

            // Only the teams and match id are copied from the match in progress; its real scores
            // are dropped.
            M.home = Game_handlr.Ins.PlayedMatch.home;
            M.away = Game_handlr.Ins.PlayedMatch.away;
            M.matchid = Game_handlr.Ins.PlayedMatch.matchid;

            // PlayedMatch is reset before BackMatch is called, so the abandoned match state is not
            // kept.
            Game_handlr.Ins.PlayedMatch = new Match();
            WindowsCtrl.Ins.BackMatch(M, Game_handlr.Ins.MatchType, Game_handlr.Ins.HomeTeam.GetPlayed_Player(), true);
            if (Game_handlr.Ins.MatchType == MatchType.Franly)
            {
                Analytics.CustomEvent("LeaveFromPuseMenu_Match");
            }

        }
        else
        {
            WindowsCtrl.Ins.GoMenuFromGamePlay();
        }
    }


}
