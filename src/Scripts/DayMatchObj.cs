/*
 * Renders one row of the day's match list. Draw looks up the user's own record for the match in
 * MainMenuCtrl.Ins.user.My_DayMatch and picks one of three layouts: open to play, revenge offer,
 * or final result. It then fills in team names, flags and entry cost. Its buttons hand the stored
 * match to the NationalLegue_Day controller, either to open the team-selection panel or to show a
 * rewarded ad whose match id that controller keeps.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class DayMatchObj : MonoBehaviour {

    public Image Logo1;
    public Image Logo2;

    public Text Team1;
    public Text Team2;
    public Text Enter;
    public GameObject MatchBtnRoot;
    public GameObject ResultRoot;
    public GameObject RevengeRoot;
    public GameObject Vedio;
    public Text Resulttxt;
    public GameObject EnterRoot;
    public Text WinAndLos;
   
    /// <summary>
    /// Set by Draw; the button handlers pass it on, so they act on whichever match was drawn last.
    /// </summary>
    NationalLegue_Day.Day_Match mymatch = new NationalLegue_Day.Day_Match();

    public void Requestvedio()
    {
        // EndVedio on the day controller adds this id to its watched-video list, so the id must be
        // stored before the ad is shown.
        WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Day_Ctrl.LastIdVedioOffer = mymatch._id;
        TapsellCtrl.ins.ShowAds(false, TapsellCtrl.adstype.revangeDayMatch);
    }

    public void SelThisMatch()
    {
        WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Day_Ctrl.ShowPanel(mymatch);
    }
    public void Revange()
    {
        WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Day_Ctrl.ShowPanel(mymatch);
    }
    public void Draw(NationalLegue_Day.Day_Match Day_Match)
    {

        My_Day_Match M = new My_Day_Match();
        bool Iplayed = false;
        // Scans every record without stopping; if two records share the id, the later one is used.
        for (int i = 0; i < MainMenuCtrl.Ins.user.My_DayMatch.Count; i++)
        {
            if (MainMenuCtrl.Ins.user.My_DayMatch[i].matchday_id == Day_Match._id)
            {
                Iplayed = true;
                M = MainMenuCtrl.Ins.user.My_DayMatch[i];
            }

        }
        // No record means the match is unplayed, so the play button shows. A lost match whose
        // Revenge flag is false gets the revenge layout, while a win, or any match whose Revenge
        // flag is set, shows the result; e.g. lost with Revenge false goes to DrawRevange, lost
        // with Revenge true goes to DrawRes.
        if (!Iplayed)
        {
            DrawMatch();
        }
        else
        {
            if (!M.Revenge)
            {
                if (M.MeIsWin())
                {
                   
                    DrawRes(M);
                }
                else
                {
                    
                    DrawRevange(M);
                }
            }
            else
            {
                DrawRes(M);
            }
           
        }
       

       

        mymatch = Day_Match;
        Enter.text = Day_Match.PlayCost.ToString();
        Team1.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey(mymatch.HomeID);
        Team2.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey(mymatch.AwayID);

        // Flags load from Resources/Nation-big by team id; a missing asset leaves the Image with
        // no sprite.
        Logo1.sprite = Resources.Load("Nation-big/" + mymatch.HomeID, typeof(Sprite)) as Sprite;
        Logo2.sprite = Resources.Load("Nation-big/" + mymatch.AwayID, typeof(Sprite)) as Sprite;

       
    }

    public void DrawMatch()
    {
        EnterRoot.gameObject.SetActive(true);
        WinAndLos.gameObject.SetActive(false);
        MatchBtnRoot.gameObject.SetActive(true);
        ResultRoot.gameObject.SetActive(false);
        RevengeRoot.gameObject.SetActive(false);
        Vedio.gameObject.SetActive(false);
    }
    public void DrawRevange(My_Day_Match M)
    {
        EnterRoot.gameObject.SetActive(true);
        WinAndLos.gameObject.SetActive(false);
        // The revenge button appears only once this match id is in the watched-video list; until
        // then the video button is shown instead.
        if (WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Day_Ctrl.isInList(M.matchday_id))
        {
            RevengeRoot.gameObject.SetActive(true);
            Vedio.gameObject.SetActive(false);
        }
        else
        {
            RevengeRoot.gameObject.SetActive(false);
            Vedio.gameObject.SetActive(true);
        }
        MatchBtnRoot.gameObject.SetActive(false);
        ResultRoot.gameObject.SetActive(false);
       
    }
    public void DrawRes(My_Day_Match M)
    {
        EnterRoot.gameObject.SetActive(false);
        WinAndLos.gameObject.SetActive(true);
        // Picks one of two fixed labels by the same MeIsWin test that Draw used.
        if (M.MeIsWin())
        {
            WinAndLos.text = "برد";
        }
        else
        {
            WinAndLos.text = "باخت";
        }
        Vedio.gameObject.SetActive(false);
        MatchBtnRoot.gameObject.SetActive(false);
        ResultRoot.gameObject.SetActive(true);
        RevengeRoot.gameObject.SetActive(false);
        MatchResult Res = M.GetRes();
        // Shown as home sets then away sets, e.g. 3 and 1 give "3-1", whichever side the user
        // played.
        Resulttxt.text = Res.HomeSetWins + "-" + Res.AwaySetWins;
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
