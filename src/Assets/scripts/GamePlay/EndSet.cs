using UnityEngine;
using UnityEngine.UI;

public class EndSet : MonoBehaviour
{
    public Text HomeName, AwayName, HomeSet, AwaySet, Sets;
    public Image HomeLogo, AwayLogo;

    public void DrawMatch(Match M, teamdata Home, teamdata Away)         //نمایش نتیجه پس از پایان هر ست
    {
        gameObject.SetActive(true);
        MatchResult R = M.MatchResultState();
        HomeName.text = Home.teamname;
        AwayName.text = Away.teamname;
        HomeLogo.sprite = ResourceCtrl.Ins.GetLogo(Home.logoid.ToString());
        AwayLogo.sprite = ResourceCtrl.Ins.GetLogo(Away.logoid.ToString());
        HomeSet.text = R.HomeSetWins.ToString();
        AwaySet.text = R.AwaySetWins.ToString();
        Sets.text = string.Empty;
        for (int i = 0; i < M.sets.Count; i++)
            Sets.text += M.sets[i].homeScore + "-" + M.sets[i].awayScore + "\n";
    }
    public void Continue()
    {
        gameObject.SetActive(false);
        Game_handlr.Ins.GoForNewSet();
    }
}
