/*
 * Fills the team-selection panel for one day match. Draw receives the match and both prepared
 * teams, decides which side buttons to offer, shows names, flags, cost, award ratios and team
 * ratings, and fills five skill bars per team. SelHome and SelAway then hand the match, the chosen
 * side code and both teams to NationalLegue_Day.StartMatch, while the player-list buttons show
 * each team's roster. HomeTeam, AwayTeam and mymatch hold the state from the latest Draw, so every
 * button acts on the last match drawn.
 */
using Backtory.Core.Public;
using RestSharp;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class DayMatchSelTeam : MonoBehaviour {

    public Image Logo1;
    public Image Logo2;

    public Text Team1;
    public Text Team2;
    public Text Enter;
    public Text Award1;
    public Text Award2;
    public Text HomeRate;
    public Text AwayRate;
    //5.0 : SRV-RESIVE-Pass-SPIK-BLOCK

    public GameObject[] Home_AbitCount ;

    /// <summary>
    /// Like Home_AbitCount above, five entries indexed 0 to 4 as srv, resive, pass, spick, block;
    /// each entry's child 1 holds the value Text and the first child of child 2 holds the fill
    /// Image.
    /// </summary>
    public GameObject[] Away_AbitCount;

    public GameObject RootHomeBtn;
    public GameObject RootAwayBtn;

    NationalLegue_Day.Day_Match mymatch = new NationalLegue_Day.Day_Match();
    /// <summary>
    /// Draw fills these through Clone rather than keeping the teamdata objects passed in; the Sel
    /// buttons pass these fields on to StartMatch.
    /// </summary>
    teamdata HomeTeam = new teamdata();
    teamdata AwayTeam = new teamdata();

    public void ShowHomePlayer()
    {
        WindowsCtrl.Ins.Shwo_PlayerList.Draw(HomeTeam.players);
    }
    public void ShowAwayPlayer()
    {
        WindowsCtrl.Ins.Shwo_PlayerList.Draw(AwayTeam.players);
    }
    public void SelHome()
    {
        // "H" marks the home side; StartMatch stores this code as MyTeam, and Draw here treats any
        // other code as away.
        WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Day_Ctrl.StartMatch(mymatch, "H",HomeTeam,AwayTeam);
    }
    public void SelAway()
    {
        WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Day_Ctrl.StartMatch(mymatch, "A", HomeTeam, AwayTeam);
    }
    public void Draw(NationalLegue_Day.Day_Match Day_Match ,teamdata HTeam,teamdata ATeam)
    {
        // Index of the user's record for this match, or -1 when the match has not been played; a
        // later record with the same id overrides an earlier one.
        int index = -1;
        for (int i = 0; i < MainMenuCtrl.Ins.user.My_DayMatch.Count; i++)
        {
            if (MainMenuCtrl.Ins.user.My_DayMatch[i].matchday_id == Day_Match._id)
            {
                index = i;
            }
        }
        // An unplayed match offers both sides. Once played, only the side picked before stays
        // selectable (MyTeam "H" for home, anything else for away), so a revenge replay opened
        // from the list keeps the same side.
        if (index == -1)
        {
            RootHomeBtn.gameObject.SetActive(true);
            RootAwayBtn.gameObject.SetActive(true);
            
        }
        else
        {
            if (MainMenuCtrl.Ins.user.My_DayMatch[index].MyTeam == "H")
            {
                RootHomeBtn.gameObject.SetActive(true);
                RootAwayBtn.gameObject.SetActive(false);
            }
            else
            {
                RootHomeBtn.gameObject.SetActive(false);
                RootAwayBtn.gameObject.SetActive(true);
               
            }
        }
        HomeTeam.Clone( HTeam);
        AwayTeam.Clone(ATeam);
        
        mymatch = Day_Match;
        Enter.text = Day_Match.PlayCost.ToString();
        Team1.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey(mymatch.HomeID);
        Team2.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey(mymatch.AwayID);

        Logo1.sprite = Resources.Load("Nation-big/" + mymatch.HomeID, typeof(Sprite)) as Sprite;
        Logo2.sprite = Resources.Load("Nation-big/" + mymatch.AwayID, typeof(Sprite)) as Sprite;

        // Ratios come straight from the match as parsed by Day_Match.Init and are printed with
        // default float formatting.
        Award1.text = mymatch.HomeRatio.ToString() ;
        Award2.text = mymatch.AwayRatio.ToString() ;
        this.gameObject.SetActive(true);

        // CalsAbit runs on both teams before TeamRate and the Abit values are read below.
        HomeTeam.CalsAbit();
        AwayTeam.CalsAbit();
        HomeRate.text = HomeTeam.TeamRate().ToString();
        AwayRate.text = AwayTeam.TeamRate().ToString();
        Debug.Log(HomeTeam.Abit.srv);
        Debug.Log(HomeTeam.Abit.resive);
        Debug.Log(HomeTeam.Abit.pass);
        Debug.Log(HomeTeam.Abit.spick);
        Debug.Log(HomeTeam.Abit.block);
        Debug.Log("-----------------------------");
        Debug.Log(AwayTeam.Abit.srv);
        Debug.Log(AwayTeam.Abit.resive);
        Debug.Log(AwayTeam.Abit.pass);
        Debug.Log(AwayTeam.Abit.spick);
        Debug.Log(AwayTeam.Abit.block);



        //------HOME
        Home_AbitCount[0].transform.GetChild(1).GetComponent<Text>().text = HomeTeam.Abit.srv.ToString();
        Home_AbitCount[1].transform.GetChild(1).GetComponent<Text>().text = HomeTeam.Abit.resive.ToString();
        Home_AbitCount[2].transform.GetChild(1).GetComponent<Text>().text = HomeTeam.Abit.pass.ToString();
        Home_AbitCount[3].transform.GetChild(1).GetComponent<Text>().text = HomeTeam.Abit.spick.ToString();
        Home_AbitCount[4].transform.GetChild(1).GetComponent<Text>().text = HomeTeam.Abit.block.ToString();

        // Bars fill at value/100, e.g. a pass of 72 gives 0.72, and the float cast makes the
        // division fractional. Unity clamps fillAmount to 0..1, so values over 100 show a full
        // bar.
        Home_AbitCount[0].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)HomeTeam.Abit.srv  / 100;
        Home_AbitCount[1].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)HomeTeam.Abit.resive / 100;
        Home_AbitCount[2].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)HomeTeam.Abit.pass / 100;
        Home_AbitCount[3].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)HomeTeam.Abit.spick / 100;
        Home_AbitCount[4].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)HomeTeam.Abit.block / 100;


        //------AWAY
        Away_AbitCount[0].transform.GetChild(1).GetComponent<Text>().text = AwayTeam.Abit.srv.ToString();
        Away_AbitCount[1].transform.GetChild(1).GetComponent<Text>().text = AwayTeam.Abit.resive.ToString();
        Away_AbitCount[2].transform.GetChild(1).GetComponent<Text>().text = AwayTeam.Abit.pass.ToString();
        Away_AbitCount[3].transform.GetChild(1).GetComponent<Text>().text = AwayTeam.Abit.spick.ToString();
        Away_AbitCount[4].transform.GetChild(1).GetComponent<Text>().text = AwayTeam.Abit.block.ToString();

        // Same layout and scaling as the home bars; both arrays need at least five entries or the
        // indexing throws.
        Away_AbitCount[0].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)AwayTeam.Abit.srv / 100;
        Away_AbitCount[1].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)AwayTeam.Abit.resive / 100;
        Away_AbitCount[2].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)AwayTeam.Abit.pass / 100;
        Away_AbitCount[3].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)AwayTeam.Abit.spick / 100;
        Away_AbitCount[4].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)AwayTeam.Abit.block / 100;

    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
