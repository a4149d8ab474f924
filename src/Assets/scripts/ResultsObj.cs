/*
 * Fills one result row with both teams' names and logos, their set-win counts and a line of
 * per-set scores.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsObj : MonoBehaviour
{
    public Text HomeUsername;
    public Text AwayUsername;
    public Text HomeSets;
    public Text AwaySets;
    public Text BettweenText;
    public Image Hlogo;
    public Image ALogo;
    public void Draw(Match m, TornomentTeamData HT, TornomentTeamData AT)
    {
        MatchResult R = new MatchResult();
        R = m.MatchResultState();
        HomeUsername.text = HT.team.teamname;
        AwayUsername.text = AT.team.teamname;


        Hlogo.sprite = ResourceCtrl.Ins.GetLogo(HT.team.logoid.ToString());
        ALogo.sprite = ResourceCtrl.Ins.GetLogo(AT.team.logoid.ToString());

        HomeSets.text = R.HomeSetWins.ToString();
        AwaySets.text = R.AwaySetWins.ToString();

      

        // Zero set wins for both sides is treated as an unplayed match.
        if (R.HomeSetWins == 0 && R.AwaySetWins == 0)
        {
            BettweenText.text = "Not Play";
        }
        else
        {
            string ST = string.Empty;
            // Sets are listed from last to first, each as home-away plus two spaces; sets 25-20
            // then 22-25 give "22-25  25-20  ".
            for (int N = m.sets.Count - 1; N >= 0; N--)
            {
                ST += m.sets[N].homeScore + "-" + m.sets[N].awayScore + "  ";
            }
            BettweenText.text = ST;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
