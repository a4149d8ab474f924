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

    public void Draw(int R, string id, string UserName, int logo, int p, float sr, float pr, int rw)
    {
        point.text = p.ToString();
        setraet.text = sr.ToString();
        pointreate.text = pr.ToString();
        reward.text = rw.ToString();
        myRank = R + 1;
        Username.text = UserName;
        Rank.text = myRank.ToString();
        Logo.sprite = ResourceCtrl.Ins.GetLogo(logo.ToString());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
