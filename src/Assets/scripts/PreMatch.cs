/*
 * Drives the pre-match screen. Init takes the two teams and the match type, caches each team's
 * original shirt pair, resets the kit toggles, and draws names, logos, kits and both starting
 * lineups. The player can swap shirts for either team and change their own side's lineup through
 * GoSub and syncArange. StartMatch then hands both teams to Game_handlr. Init must run before any
 * other method, since they all read Home, Away and the cached shirts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PreMatch : MonoBehaviour
{
    public PreMathObj Ball;
    public PreMathObj Kit;
    public PreMathObj Arena;
    public PreMathObj Effect;
    teamdata Home;
    teamdata Away;
    MatchType type;

    public GameObject HomeSubRoot;
    public GameObject AwaySubRoot;

    public GameObject HomeG_Obj;
    public GameObject HomeR_Obj;

    public GameObject AwayG_Obj;
    public GameObject AwayR_Obj;

    public Text HomeNam;
    public Text AwayNam;

    public Image HomeLogo;
    public Image AwayLogo;

    /// <summary>
    /// Shirts captured in Init: HH and HA are the home team's home and away shirts, AH and AA the
    /// away team's. The kit toggles restore from these.
    /// </summary>
    string HH;
    string HA;
    string AH;
    string AA;

    public Image HH_btn;
    public Image HA_btn;
    public Image AH_btn;
    public Image AA_btn;
    /// <summary>
    /// True when the player's own team is Home. It decides which team GoSub and syncArange act on.
    /// </summary>
    private bool IsHomeIsMy;

    public void StartMatch()
    {
        WindowsCtrl.Ins.StartMatch();

        // Home is always passed as TeamName.HomeTeam, and the match point comes from the server
        // data held by MainMenuCtrl.
        Game_handlr.Ins.SetupGame(Home, Away, type, MainMenuCtrl.Ins.server.matchpoint, TeamName.HomeTeam, IsHomeIsMy);
        gameObject.SetActive(false);
    }

    public void GoSub()
    {

        if (IsHomeIsMy)
        {
            WindowsCtrl.Ins.WinArnge.Draw(Home);
        }
        else
        {
            WindowsCtrl.Ins.WinArnge.Draw(Away);
        }


    }
    /// <summary>
    /// True while a team wears its original pair. Each toggle call flips it, and Init resets both
    /// to true.
    /// </summary>
    bool homeisfirstkit = true;
    bool awayisfirstkit = true;
    public void Init(teamdata H, teamdata A, MatchType t, bool IsH)
    {
        IsHomeIsMy = IsH;
        BackingCtrl.INS.gameObject.SetActive(false);
        homeisfirstkit = true;
        awayisfirstkit = true;
        WindowsCtrl.Ins.SideWin.gameObject.SetActive(false);
        Debug.Log("ss");
        Home = H;
        Away = A;
        type = t;
        gameObject.SetActive(true);
        HH = Home.homeshirt;
        HA = Home.awayshirt;
        AH = Away.homeshirt;
        AA = Away.awayshirt;
        DrawKit();
        HomeNam.text = H.teamname;
        AwayNam.text = A.teamname;
        HomeLogo.sprite = ResourceCtrl.Ins.GetLogo(H.logoid.ToString());
        AwayLogo.sprite = ResourceCtrl.Ins.GetLogo(A.logoid.ToString());

        refresh();
        if (t == MatchType.daymatch || t == MatchType.nationallegue)
        {
            PlayerPrefs.DeleteKey("LastGameState");
        }
        if (t == MatchType.daymatch)
        {
            // Runs after kits and logos are drawn but before DrawCenter, so the lineups are built
            // after every player of both teams gets status 2.
            for (int i = 0; i < Away.players.Count; i++)
            {
                Away.players[i].status = 2;
            }

            for (int i = 0; i < Home.players.Count; i++)
            {
                Home.players[i].status = 2;
            }
        }

        DrawCenter();
    }

    public void refresh()
    {
        Ball.Draw();
        Kit.Draw();
        Arena.Draw();
        Effect.Draw();
        if (type == MatchType.daymatch)
        {
            Kit.gameObject.SetActive(false);
        }
        else
        {
            Kit.gameObject.SetActive(true);
        }
    }

    public void ChengHomeKit()
    {
        // Example: the first call gives Home HA as home shirt and HH as away shirt, and a second
        // call restores HH/HA. Because it swaps from the cached pair, the result does not depend
        // on what the fields held before.
        if (homeisfirstkit)
        {
            Home.homeshirt = HA;
            Home.awayshirt = HH;
            homeisfirstkit = false;
        }
        else
        {
            Home.homeshirt = HH;
            Home.awayshirt = HA;
            homeisfirstkit = true;
        }

        DrawKit();
    }
    public void ChengAwayKit()
    {
        if (awayisfirstkit)
        {
            Away.homeshirt = AA;
            Away.awayshirt = AH;
            awayisfirstkit = false;
        }
        else
        {
            Away.homeshirt = AH;
            Away.awayshirt = AA;
            awayisfirstkit = true;
        }

        DrawKit();
    }
    public void DrawKit()
    {
        HH_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Home.homeshirt);
        HA_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Home.awayshirt);
        AH_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Away.homeshirt);
        AA_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Away.awayshirt);
    }

    /// <summary>
    /// Replaces the home team's pair and re-caches HH and HA, so later toggles swap the new shirts.
    /// homeisfirstkit keeps its current value. All four buttons are redrawn as in DrawKit.
    /// </summary>
    public void UpdateKit(string h, string a)
    {
        Home.homeshirt = h;
        Home.awayshirt = a;
        HH = Home.homeshirt;
        HA = Home.awayshirt;
        HH_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Home.homeshirt);
        HA_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Home.awayshirt);
        AH_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Away.homeshirt);
        AA_btn.sprite = ResourceCtrl.Ins.GetFromAllKit(Away.awayshirt);
    }
    public void syncArange(arange a)
    {


        // Applies the arrangement only to the player's own team, then rebuilds both lineups.
        if (IsHomeIsMy)
        {
            Home.SyncWitchArange(a);
        }
        else
        {
            Away.SyncWitchArange(a);
        }

        DrawCenter();
    }

    public void DrawCenter()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while the old
        // rows are cleared.
        for (int i = 0; i < HomeSubRoot.transform.childCount; i++)
        {
            Destroy(HomeSubRoot.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < AwaySubRoot.transform.childCount; i++)
        {
            Destroy(AwaySubRoot.transform.GetChild(i).gameObject);
        }

        // Builds seven rows from players 0–6: indexes 0–5 use the G prefab and index 6 the R
        // prefab. Each team therefore needs at least seven players.
        for (int i = 0; i < 7; i++)
        {
            GameObject g = null;
            if (i == 6)
            {
                g = Instantiate(HomeR_Obj, HomeSubRoot.transform);
            }
            else
            {
                g = Instantiate(HomeG_Obj, HomeSubRoot.transform);
            }

            g.GetComponent<PreMatchSubObj>().Draw(Home.players[i]);
        }
        for (int i = 0; i < 7; i++)
        {
            GameObject g = null;
            if (i == 6)
            {
                g = Instantiate(AwayR_Obj, AwaySubRoot.transform);
            }
            else
            {
                g = Instantiate(AwayG_Obj, AwaySubRoot.transform);
            }
            g.GetComponent<PreMatchSubObj>().Draw(Away.players[i]);
        }

    }

    public void Click()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
