using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using RestSharp;
using Backtory.Core.Public;

public class WindowsCtrl : MonoBehaviour
{
    public static WindowsCtrl Ins;

    public Loading loading;
    public MsgCtrl msgctrl;
    public CoathHelp Coath_help;
    public SoundCtrl ButtonSound;
    public SoundCtrl SelPlayerSound;
    public Win_Attributes Attributes;
    public Win_Prize Prize;
    public GameObject SideWin;
    public SubMenu_FrMatc SubMenuFrMatc;
    public SubMenuNationalLeuge SubMenu_NationalLeuge;
    public SubMenu_TornumnetReward TorReward;
    public TrainMenuDraw Train_Menu_Draw;
    public Win_Arnge WinArnge;
    public PostEnergyChoseWin postEnergychoseWin;
    public SubMenuTransfer subMenuTransfer;
    public SubMenu_PlayerLevelUp subMenuplayerLevelUp;
    public SubMenu_TornumnetMatch subMenutornumnetmatch;
    public SubMenu_MuyClub submenu_myclub;
    public SubMenu_Player subplayer;
    public SubMenu_Tournament subtournament;
    public SubMenu_Shop sunmenushop;
    public Win_TournamentInf tournomentinf;
    public Win_LevelUp winlevelup;
    public Win_ListTournament winlisttournament;
    public Win_NewYear winnewyear;
    public FindOppWin findoppwin;
    public LineUpShow Shwo_PlayerList;
    public Sprite LeftMenu_SelectSprite;
    public Sprite LeftMenu_DeselectSprite;

    public FindPlayer findPlayer
    {
        get
        {
            return subMenuTransfer.findplayer;
        }
    }
    public WinFindYoungPlayer winFindYoungPlayer
    {
        get
        {
            return subMenuTransfer.Young;
        }
    }

    public GameObject LoginRoot;
    public GameObject MenuRoot;
    public GameObject HomeRoot;
    public GameObject SubmitBtn;
    public MatchReward Match_Reward;
    public FrendlyMathOppTeamProfile OppTeamProfile;

    void Awake()
    {
        Ins = this;
    }

    public void GoLogin()
    {
        MenuRoot.SetActive(false);
        LoginRoot.SetActive(true);
    }

    public void GoMenu()
    {
        LoginRoot.SetActive(false);
        MenuRoot.SetActive(true);
    }

    void Open(GameObject win)
    {
        HomeRoot.SetActive(false);
        SubMenuFrMatc.gameObject.SetActive(false);
        SubMenu_NationalLeuge.gameObject.SetActive(false);
        subMenutornumnetmatch.gameObject.SetActive(false);
        submenu_myclub.gameObject.SetActive(false);
        subplayer.gameObject.SetActive(false);
        subtournament.gameObject.SetActive(false);
        subMenuTransfer.gameObject.SetActive(false);
        sunmenushop.gameObject.SetActive(false);
        win.SetActive(true);
    }

    public void GoHome()
    {
        Open(HomeRoot);
        DeselectAll();
    }

    public void StartMatch()
    {
        MenuRoot.SetActive(false);
        Game_handlr.Ins.GamePlayRoot.SetActive(true);
    }

    public void GoMenuFromGamePlay()
    {
        Game_handlr.Ins.GamePlayRoot.SetActive(false);
        MenuRoot.SetActive(true);
        SideWin.SetActive(true);
    }

    public void Go_FrendlyWin()
    {
        Open(SubMenuFrMatc.gameObject);
        SubMenuFrMatc.Init();
    }

    public void Go_MyClubWine()
    {
        Open(submenu_myclub.gameObject);
        submenu_myclub.SetImages();
    }

    public void Go_PlayerWin()
    {
        Open(subplayer.gameObject);
        subplayer.show();
    }

    public void Go_TouarnamentWin()
    {
        Open(subtournament.gameObject);
        subtournament.show(false);
    }

    public void Go_Arange()
    {
        Go_PlayerWin();
    }

    void GoShop(int tab)
    {
        Open(sunmenushop.gameObject);
        sunmenushop.draw();
        sunmenushop.MyTab.SellNumBtn(tab);
    }

    public void GoShopGem()
    {
        GoShop(0);
    }
    public void GoShopCOIN()
    {
        GoShop(1);
    }
    public void GoShopPack()
    {
        GoShop(2);
    }
    public void GoShopUtility()
    {
        GoShop(3);
    }

    public void DeselectAll()
    {
        foreach (LeftMenuButton b in FindObjectsOfType<LeftMenuButton>())
        {
            b.Deselect();
        }
    }

    public void CheckActiveSubmitBtn()
    {
        SubmitBtn.SetActive(BacktoryUser.CurrentUser.Guest);
    }

    public void EndEnterData()
    {
        MainMenuCtrl.Ins.RefreshMainLogo();
        MainMenuCtrl.Ins.AddPlayer();
    }

    public string IntToShortTime(int seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    public string FanConvert(int fan)
    {
        if (fan >= 1000000)
            return (fan / 1000000f).ToString("0.#") + "M";
        if (fan >= 1000)
            return (fan / 1000f).ToString("0.#") + "K";
        return fan.ToString();
    }

    public void Get_OtherUserProfile(string userid)
    {
        loading.StartLoading();
        JsonObject p = new JsonObject();
        p.Add("userid", userid);
        BacktoryCloudcode.RunInBackground<string>("get_other_user_profile", p, backtoryResponse =>
        {
            loading.End();
            if (backtoryResponse.Successful)
            {
                JSONNode J = JSONNode.Parse(backtoryResponse.Body);
                Game_Profile Pro = new Game_Profile();
                Pro.init_with_json(J);
                OppTeamProfile.show(Pro);
            }
            else
            {
                msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
            }
        });
    }

    public void BackMatch(Match M, MatchType Type, List<string> Played, bool ForLeave)
    {
        if (Type == MatchType.Franly)
        {
            MatchResult R = M.MatchResultState();
            Match_Reward.GetReward(R.HomeSetWins, R.AwaySetWins, Played, ForLeave);
        }
        else if (Type == MatchType.Tornoment)
        {
            Tournament_Ctrl.Ins.set_tornoment_result(Game_handlr.Ins.CurTorID, M, Played, ForLeave);
        }
        else if (Type == MatchType.daymatch)
        {
            SubMenu_NationalLeuge.National_Day_Ctrl.SetResult(Game_handlr.Ins.CurTorID, M, Played, ForLeave);
        }
        else if (Type == MatchType.nationallegue)
        {
            SubMenu_NationalLeuge.National_Tor_Ctrl.SetResult(Game_handlr.Ins.CurTorID, M, Played, ForLeave);
        }
        GoMenuFromGamePlay();
    }
}
