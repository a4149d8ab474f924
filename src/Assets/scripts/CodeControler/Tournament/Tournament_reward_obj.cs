/*
 * Fills one row of the tournament reward list from plain values given by the caller. The
 * zero-based rank index becomes a one-based rank, and the logo is loaded by number through
 * ResourceCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tournament_reward_obj : MonoBehaviour
{

    public GameObject Button1;
    public Text Rank;
    public Image Logo;
    public Text Username;
    public Text point;
    public Text setraet;
    public Text pointreate;
    public Text reward;
    int myRank;

    public void Draw(int rankIndex, string id, string UserName, int logo, int points, float setRatio, float pointRatio, int rewardValue)
    {
        point.text = points.ToString();
        setraet.text = setRatio.ToString();
        pointreate.text = pointRatio.ToString();
        reward.text = rewardValue.ToString();
        // The one-based rank is kept in myRank; for example, rankIndex 2 shows 3.
        myRank = rankIndex + 1;
        Username.text = UserName;
        Rank.text = myRank.ToString();
        Logo.sprite = ResourceCtrl.Ins.GetLogo(logo.ToString());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
