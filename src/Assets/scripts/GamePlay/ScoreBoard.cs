/*
 * Keeps the in-game scoreboard in step with Game_handlr: team names and logos, set wins, the
 * current set's points, the serving side, and a substitution popup that hides itself after five
 * seconds. init needs Game_handlr's teams and PlayedMatch to be ready, and every point refresh
 * reads the set at CurSetsOfMatch.
 */
using MeldarioMultiLanguage;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour
{
    public Text Hname;
    public Text Aname;

    public Text HSet;
    public Text ASet;

    public Text CurPoint;
    public Image HLogo;
    public Image ALogo;
    public Image HService;
    public Image AService;

    public GameObject SubWin;
    public Text SubIn;
    public Text SubOut;

    public Image SubTeamLogo;
    

    public void init()
    {
        Hname.text = Game_handlr.Ins.HomeTeam.TeamData.teamname;
        Aname.text = Game_handlr.Ins.AwayTeam.TeamData.teamname;

        // Set wins are recomputed from the played match with MaxPoint, so a match already under
        // way shows its existing tally.
        MatchResult R = Game_handlr.Ins.PlayedMatch.MatchResultState(Game_handlr.Ins.MaxPoint);
        NewSet(R.HomeSetWins, R.AwaySetWins);
        
        // Both service markers stay hidden until HomeStartService or AwayStartService is called.
        HService.gameObject.SetActive(false);
        AService.gameObject.SetActive(false);

        HLogo.sprite = ResourceCtrl.Ins.GetLogo(Game_handlr.Ins.HomeTeam.TeamData.logoid.ToString());
        ALogo.sprite = ResourceCtrl.Ins.GetLogo(Game_handlr.Ins.AwayTeam.TeamData.logoid.ToString());
    }


    public void SetPoint()
    {
        // Shows home then away, for example "12-9". This throws if CurSetsOfMatch is not a valid
        // index into sets.
        CurPoint.text = Game_handlr.Ins.PlayedMatch.sets[Game_handlr.Ins.CurSetsOfMatch].homeScore + "-" + Game_handlr.Ins.PlayedMatch.sets[Game_handlr.Ins.CurSetsOfMatch].awayScore;
    }


    /// <summary>
    /// Also refreshes the point text, so CurSetsOfMatch must already point at the new set.
    /// </summary>
    public void NewSet(int HS,int AS)
    {

        HSet.text = HS.ToString();
        ASet.text = AS.ToString();
        SetPoint();
        
    }


    public void HomeStartService()
    {

        HService.gameObject.SetActive(true);
        AService.gameObject.SetActive(false);
    }


    public void AwayStartService()
    {
        HService.gameObject.SetActive(false);
        AService.gameObject.SetActive(true);
    }


    /// <summary>
    /// Copies whichever logo is already on HLogo or ALogo, so init must have run first.
    /// </summary>
    public void ShowSub(string InName,string OutName,bool HomeTam)
    {
        SubWin.gameObject.SetActive(true);
        if (HomeTam)
        {
            SubTeamLogo.sprite = HLogo.sprite;
        }
        else
        {
            SubTeamLogo.sprite = ALogo.sprite;
        }

        SubIn.text = InName.ToString();
        SubOut.text = OutName.ToString();
        // HideSub is invoked by name after 5 seconds. Calling ShowSub again within that time adds
        // a second hide, and the earlier one closes the newer popup sooner.
        Invoke("HideSub", 5);
    }

    public void HideSub()
    {
        SubWin.gameObject.SetActive(false);
    }



}
