/*
 * Fills one leaderboard row from a Ranking and a gift amount, and opens that row's player profile
 * on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankObjDraw : MonoBehaviour
{
    public Text Rank, UserName, Score;
    public Ranking MyRank;
    public Image CoinIco;
    public Text Coin;
    public Image rank;
    public Sprite[] rankback;
    public void Draw(Ranking ranking,int gift)
    {
        // Num is clamped to 1..4 to pick the background, so ranks 1 to 3 get their own sprites and
        // all others share one. Num 7 uses rankback[3], and Num 0 uses rankback[0].
        rank.sprite = rankback[Mathf.Clamp( ranking.Num,1,4)-1];
        Coin.text = gift.ToString();
        if (gift == 0)
        {
            CoinIco.gameObject.SetActive(false);
            Coin.gameObject.SetActive(false);
        }
        else
        {
            CoinIco.gameObject.SetActive(true);
            Coin.gameObject.SetActive(true);
        }
        MyRank = ranking;
        Rank.text = MyRank.Num.ToString();
        UserName.text = MyRank.username;
        Score.text = WindowsCtrl.Ins.FanConvert( MyRank.score);
        if (MyRank.userid == MainMenuCtrl.Ins.user.userid) UserName.color = new Color(0f, 1f, 0f,1f) ; else UserName.color = Color.white;
    }
    public void ShowProfile()
    {
        WindowsCtrl.Ins.Get_OtherUserProfile(MyRank.userid);
    }
	// Update is called once per frame
	void Update ()
    {
	
	}
}
