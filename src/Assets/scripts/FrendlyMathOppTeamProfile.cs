/*
 * Panel that shows an opponent team's profile for a friendly match: show activates the panel and
 * copies the name, slogan, wins, losses, club rate and logo from the given profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrendlyMathOppTeamProfile : MonoBehaviour
{
    public Text TeamName;
    public Text TeamSlogan;
    public Text Won;
    public Text Lose;
    public Text ClubRate;
    public Image Logo;
    public void show(Game_Profile P)
    {
        this.gameObject.SetActive(true);
        this.TeamName.text = P.teamname;
        this.ClubRate.text = P.ClubeRate.ToString();
        this.Won.text = P.Won.ToString();
        this.Lose.text = P.Lose.ToString();
        this.TeamSlogan.text = P.TeamSlogan;
        Logo.sprite = ResourceCtrl.Ins.GetLogo(P.logoid.ToString());
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
