/*
 * Fills one row of the tournament standings from a Rank and the team's data. The team logo is
 * loaded by logoid through ResourceCtrl, the position is shown one-based, and each Rank statistic
 * is written to its Text field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Tournament_Table : MonoBehaviour
{

    public Text RankNumber;
    public Image Logo;
    public Text username;
    public Text Played;
    public Text Won;
    public Text Loss;
    public Text SetW;
    public Text SetL;
    public Text SetR;
    public Text PointW;
    public Text PointL;
    public Text PointR;
    public Text TeamPint;

    public void Draw(int i, Rank rank, TornomentTeamData T)
    {
        Logo.sprite = ResourceCtrl.Ins.GetLogo(T.team.logoid.ToString());
        // i is zero-based, so the first row shows 1.
        RankNumber.text = (i+1).ToString();
        username.text = T.team.teamname;
        // Played, Won and Loss read rank.Math, rank.mathW and rank.matchL respectively.
        Played.text = rank.Math.ToString();
        Won.text = rank.mathW.ToString();
        Loss.text = rank.matchL.ToString();
        SetW.text = rank.SetWon.ToString();
        SetL.text = rank.SetLost.ToString();
        // The ratios are printed with the default ToString, with no rounding format applied.
        SetR.text = rank.SetRatio.ToString();
        PointW.text = rank.PointWon.ToString();
        PointL.text = rank.PointLost.ToString();
        PointR.text = rank.PointRatio.ToString();
        TeamPint.text = rank.Point.ToString();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
