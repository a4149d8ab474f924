/*
 * Draws one tournament match row and starts that match when clicked. Draw copies the match, shows
 * the opponent's name and logo, and shows either the result with win or loss for the user's side
 * or a play button. Click checks Checkarange first; national league matches go straight to the
 * pre-match screen with local teams, while user tournament matches first load the opponent's team,
 * players and arrangement from the server in findTeam.
 */
using UnityEngine;
using UnityEngine.UI;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;


public class TorurmntMatchObj : MonoBehaviour
{
    public Text username;
    public Text result;
    public GameObject btn;
    public Text state;

    public Image Logo;
    SubMenu_TornumnetMatch.TorType my_Typ;
    /// <summary>
    /// A private copy filled by Clone in Draw; Click and findTeam read it later.
    /// </summary>
    Match match = new Match();
    string torid = string.Empty;

    public void Draw(string tor_id, Match s, TornomentTeamData teamd, SubMenu_TornumnetMatch.TorType Typ)
    {
        my_Typ = Typ;
        Debug.Log(teamd.team.logoid);
        match.Clone(s);
        torid = tor_id;
        username.text = teamd.team.teamname;
        Logo.sprite = ResourceCtrl.Ins.GetLogo(teamd.team.logoid.ToString());
        MatchResult m = s.MatchResultState();
        // A match with any set won counts as played.
        if (m.HomeSetWins > 0 || m.AwaySetWins > 0)
        {
            // In user tournaments the listed matches have the user at home; in the national league
            // the user's side is the creator's.
            bool IsHomeIsMy = my_Typ == SubMenu_TornumnetMatch.TorType.Usertournament || s.home == WindowsCtrl.Ins.subMenutornumnetmatch.mytor.creatoruserid;
            // Example: with the creator away and a score of 1-3, home did not win and home is not
            // the user's side, so both sides are false and the row shows win.
            if ((m.HomeSetWins > m.AwaySetWins) == IsHomeIsMy)
            {
                state.text = "win";
            }
            else
            {
                state.text = "loss";
            }
            btn.SetActive(false);
            state.gameObject.SetActive(true);
            // The score is shown home first.
            result.text = (m.HomeSetWins).ToString() + "-" + (m.AwaySetWins).ToString();
        }
        else
        {
            btn.SetActive(true);
            state.gameObject.SetActive(false);
            result.text = "Play Game";
        }
    }

    public void Click()
    {
        checkarange_res res = MainMenuCtrl.Ins.user.Checkarange();
        // Only the ok result starts a match; three other results show their warning, and any other
        // value does nothing.
        if ( res == checkarange_res.ok)
        {
            if (my_Typ == SubMenu_TornumnetMatch.TorType.NatioalLegue)
            {
                Game_handlr.Ins.PlayedMatch = new Match();
                Game_handlr.Ins.PlayedMatch.home = string.Empty ;
                Game_handlr.Ins.PlayedMatch.away = string.Empty;
                // National league matches get fan counts of -1, while findTeam sets real counts.
                Game_handlr.Ins.homefan = -1;
                Game_handlr.Ins.Awayfan = -1;
                // The match is rebuilt from the stored copy, keeping its id, sides and level.
                Game_handlr.Ins.PlayedMatch = new Match(match.home, match.away, 100, 0);
                Game_handlr.Ins.PlayedMatch.matchid = match.matchid;
                Game_handlr.Ins.PlayedMatch.home = match.home;
                Game_handlr.Ins.PlayedMatch.away = match.away;
                Game_handlr.Ins.PlayedMatch.torlevel = match.torlevel;
                teamdata T1 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(match.home);
                teamdata T2 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(match.away);

                WindowsCtrl.Ins.SubMenu_NationalLeuge.National_Tor_Ctrl.main.gameObject.SetActive(false);
                WindowsCtrl.Ins.SubMenu_NationalLeuge.MyTab.gameObject.SetActive(false);
                // The last argument tells the pre-match screen whether the creator plays at home.
                MainMenuCtrl.Ins.Pre_Match.Init(T1, T2, MatchType.nationallegue, match.home == WindowsCtrl.Ins.subMenutornumnetmatch.mytor.creatoruserid);
            }
            else
            {
                findTeam();
            }
            WindowsCtrl.Ins.ButtonSound.PlaySound1();
            
        }
        else if ( res == checkarange_res.retiredplayer)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_retiredplayer"), MsgBoxType.warning,this.gameObject);
        }
        else if (res == checkarange_res.stamina)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_stamina"), MsgBoxType.warning, this.gameObject);
        }
        else if (res == checkarange_res.libropos)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("GetData", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("checkarange_libropos"), MsgBoxType.warning, this.gameObject);
        }
    }

    /// <summary>
    /// Opponent team and arrangement from the latest findTeam response; they are replaced or
    /// re-read on each call.
    /// </summary>
    public teamdata T = new teamdata();
    public arange arng = new arange();

    public void findTeam()
    {
        WindowsCtrl.Ins.loading.StartLoading();

        JsonObject j = new JsonObject();
        // The opponent is the away side, since user tournament rows have the user at home.
        j.Add("id", match.away);
        BacktoryCloudcode.RunInBackground<string>("getteamforplay", j, (IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                JSONNode tem = JSONNode.Parse(backtoryResponse.Body);
                T = new teamdata();
                T.init_with_json(tem["teamdata"]);

                for (int a = 0; a < tem["players"].Count; a++)
                {
                    player P = new player();
                    P.init_with_json(tem["players"][a]);
                    T.players.Add(P);
                }

                arng.init_with_json(tem["arange"]);

                // Both teams are synced with their arrangements before the pre-match screen gets
                // them.
                T.SyncWitchArange(arng);
                MainMenuCtrl.Ins.user.teamdata.SyncWitchArange(MainMenuCtrl.Ins.user.arange);
                Game_handlr.Ins.PlayedMatch = new Match(match.home, match.away, 100, 0);
                Game_handlr.Ins.PlayedMatch.matchid = match.matchid;
                Game_handlr.Ins.PlayedMatch.home = match.home;
                Game_handlr.Ins.PlayedMatch.away = match.away;

                Game_handlr.Ins.homefan = MainMenuCtrl.Ins.user.fan;
                // Fans come from the user and from the response, and CurTorID links the played
                // match back to this tournament.
                Game_handlr.Ins.Awayfan = tem["fan"].AsInt;
                Game_handlr.Ins.CurTorID = torid;

                MainMenuCtrl.Ins.Pre_Match.Init(MainMenuCtrl.Ins.user.teamdata, T, MatchType.Tornoment, true);

                WindowsCtrl.Ins.subMenutornumnetmatch.gameObject.SetActive(false);
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }

        });
    }
}
