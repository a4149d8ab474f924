/*
 * Runs one match between two teams, from building the scene to the final result. SetupGame starts
 * a coroutine that creates the team, ball, HUD and sound prefabs once, loads both teams' data,
 * assigns courts and decides which side the player controls. Outside training it then plays a
 * timed lineup intro. After that, each point passes through ScoreState or TakePoint and then
 * GoForNewPoint, GoForShowEndDraw or GoForNewSet, until one side has won three sets. PlayedMatch,
 * CurSetsOfMatch and LastScoredTeam are the shared state that every step reads and updates.
 */
using RestSharp;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// Other scripts reach this component through the static Ins, so only one should exist in the
/// scene.
/// </summary>
public class Game_handlr : MonoBehaviour
{
    public Reporter RepCtrl;
    public SoundCtrl SootSound;
    public ZoneManager ZoneA;
    public ZoneManager ZoneB;
    public Team_handler HomeTeam;
    public Team_handler AwayTeam;
    /// <summary>
    /// Assigned in Awake, so members read through Ins point at this same object once Awake has run.
    /// </summary>
    public static Game_handlr Ins;
    /// <summary>
    /// Index into PlayedMatch.sets of the set being played; TakePoint and GoForNewPoint index the
    /// list with it, so it must stay below sets.Count.
    /// </summary>
    public int CurSetsOfMatch;
    public BallState LastBallSate;
    public TeamName LastTouthBallTeam;
    public ExtrnalBall ExBall;
    public GamePlayBalance GamePlayBalanceCtrl;
    public ArenaChenger Arena_Chenger;
    /// <summary>
    /// Survives between SetupGame calls: if it already holds sets, loading resumes at its last set
    /// instead of starting a new one. It is replaced with an empty Match only when GoForNewSet
    /// finds a winner.
    /// </summary>
    public Match PlayedMatch = new Match();
    public MatchType MatchType;
    public GameObject GamePlayRoot;
    public int homefan, Awayfan;
    /// <summary>
    /// Points at whichever of HomeTeam or AwayTeam has AutoController set to false.
    /// </summary>
    public Team_handler PlayerTeam;
    public teamdata t = new teamdata();
    public string CurTorID = string.Empty;
    /// <summary>
    /// Per-point log built by TakePoint as "O-SCORE|" or "M-SCORE|" entries; GoForNewPoint sends it
    /// to analytics and then clears it.
    /// </summary>
    public string MatchSTRING;
    public TeamState_Action lastacton;
    public TrainLevelKey TrainigKey;
    /// <summary>
    /// Ins is set first so any later lookup through Ins during this frame already finds this
    /// object.
    /// </summary>
    private void Awake()
    {
        Ins = this;
        GamePlayBalanceCtrl.FullActions();
    }
    /// <summary>
    /// Set once the prefabs exist, so a second SetupGame on the same object reuses the teams, ball
    /// and HUD instead of instantiating them again.
    /// </summary>
    bool FullLoad;
    public Canvas GamePlayLoading;
    /// <summary>
    /// The loading canvas stays visible for the whole coroutine, and the yield return null calls
    /// between steps spread the instantiation over several frames.
    /// </summary>
    IEnumerator LoadLevelWithProgress(teamdata HTData, teamdata ATData, MatchType Type, int maxnumber, TeamName lastScoredteam, bool IsHomeIsMyteam)
    {
        GamePlayLoading.enabled = true;
        if (!FullLoad)
        {
            yield return new WaitForSeconds(0.2f);
            Transform Root = Ins.GamePlayRoot.transform;

            GameObject teamobj = Resources.Load("AddedPrefabs/GamePlay/Team") as GameObject;

            var Obj = Instantiate(teamobj, Root);
            Obj.name = "HomeTeam";
            HomeTeam = Obj.GetComponent<Team_handler>();
            yield return null;
            Obj = Instantiate(teamobj, Root);
            Obj.name = "AwayTeam";
            AwayTeam = Obj.GetComponent<Team_handler>();
            yield return null;
            // The ball instance is not kept here; later code reaches it through Ball.Ins.
            Obj = Instantiate(Resources.Load("AddedPrefabs/GamePlay/Ball") as GameObject, Root);

            yield return null;
            Obj = Instantiate(Resources.Load("AddedPrefabs/GamePlay/HUD") as GameObject, Root);
            yield return null;
            Instantiate(Resources.Load("AddedPrefabs/GamePlay/Daynamic-HUD") as GameObject, Root);
            yield return null;
            // The same TechniqueController prefab is instantiated twice so that each team gets its
            // own controller.
            Obj = Resources.Load("AddedPrefabs/GamePlay/TechniqueController") as GameObject;
            HomeTeam.Tctrl = Instantiate(Obj, Root).GetComponent<TechniqueController>();
            yield return null;
            AwayTeam.Tctrl = Instantiate(Obj, Root).GetComponent<TechniqueController>();
            yield return null;

            GameObject ArenaSoundEffect = Instantiate(Resources.Load("AddedPrefabs/GamePlay/AreanaSoundEffect") as GameObject, Root);
            yield return null;
            SootSound = ArenaSoundEffect.transform.Find("Soot").GetComponent<SoundCtrl>();
            yield return null;
            FullLoad = true;
        }


        // Commentary is on when the user owns the REP goods, the ALL goods, or the REP item with
        // key "1"; ActiveReporter then gates every RepCtrl call.
        if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.REP.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()) || MainMenuCtrl.Ins.user.IsBuy_On_Item(MainMenuCtrl.Ins.ItemCostCtrl.FindItem(ShopSKU.REP, "1")))
        {
            ActiveReporter = true;
        }
        else
        {
            ActiveReporter = false;
        }

        yield return null;
        // The arena always comes from the signed-in user's stadiumid, whichever side is home;
        // int.Parse throws if that id is not numeric.
        Arena_Chenger.ChengAreanID(int.Parse(MainMenuCtrl.Ins.user.teamdata.stadiumid));



        yield return null;

        MaxPoint = maxnumber;
        MatchType = Type;
        IsAmatureUser = false;
        // Counts only friendly matches: for example, 2 wins plus 1 loss gives 3, so the user is
        // treated as amateur; in any other match type the flag stays false.
        if (MatchType == MatchType.Franly)
        {
            if (MainMenuCtrl.Ins.user.friendly_match_history.win + MainMenuCtrl.Ins.user.friendly_match_history.loss <= 3)
            {
                IsAmatureUser = true;
            }
        }

        HomeTeam.TeamData.Clone(HTData);
        AwayTeam.TeamData.Clone(ATData);

        // The side the player controls gets AutoController false and the other side is AI-driven.
        if (IsHomeIsMyteam)
        {
            HomeTeam.AutoController = false;
            AwayTeam.AutoController = true;
            PlayerTeam = HomeTeam;
        }
        else
        {
            HomeTeam.AutoController = true;
            AwayTeam.AutoController = false;
            PlayerTeam = AwayTeam;
        }
        // Name labels are cleared on both teams and rebuilt only for the player's team;
        // StartingWindowsFlow later activates MyNameShow on PlayerTeam only, so it relies on
        // GetNameText having set it here.
        for (int i = 0; i < HomeTeam.MyTeam.TeamPlayer.Count; i++)
        {
            HomeTeam.MyTeam.TeamPlayer[i].MyNameShow = null;
        }
        for (int i = 0; i < AwayTeam.MyTeam.TeamPlayer.Count; i++)
        {
            AwayTeam.MyTeam.TeamPlayer[i].MyNameShow = null;
        }
        for (int i = 0; i < PlayerTeam.MyTeam.TeamPlayer.Count; i++)
        {
            PlayerTeam.MyTeam.TeamPlayer[i].GetNameText();
        }
        HomeTeam.OppTeam = AwayTeam;
        AwayTeam.OppTeam = HomeTeam;

        LastScoredTeam = lastScoredteam;

        // A new match adds set 0 and puts home on CourtA. A resumed match continues at the last
        // set, with home on CourtA for even indices, matching the court swap GoForNewSet makes
        // each set. For example, two stored sets give index 1, so home starts on CourtB.
        if (PlayedMatch.sets.Count <= 0)
        {
            PlayedMatch.sets.Add(new Set(0, 0, 0));

            CurSetsOfMatch = 0;
            HomeTeam.SetCourt(PlayCourt.CourtA);
            AwayTeam.SetCourt(PlayCourt.CourtB);
        }
        else
        {
            CurSetsOfMatch = PlayedMatch.sets.Count - 1;
            if (CurSetsOfMatch == 0 || CurSetsOfMatch == 2 || CurSetsOfMatch == 4)
            {
                HomeTeam.SetCourt(PlayCourt.CourtA);
                AwayTeam.SetCourt(PlayCourt.CourtB);;
            }
            else
            {
                HomeTeam.SetCourt(PlayCourt.CourtB);
                AwayTeam.SetCourt(PlayCourt.CourtA);
            }
        }
       
        yield return null;

        HomeTeam.gameObject.SetActive(true);
        AwayTeam.gameObject.SetActive(true);
        HomeTeam.Initilize_Team(TeamName.HomeTeam);
        AwayTeam.Initilize_Team(TeamName.AwayTeam);
        ButtonHandler.INS.ScoreBoard.init();
        SootSound.Invoke("PlaySound2", 0.2f);
        // Ball look comes from the user's own teamdata ballid and balleffect; the effect stays
        // hidden until play triggers it.
        Ball.Ins.gameObject.GetComponent<MeshRenderer>().material.mainTexture = ResourceCtrl.Ins.GetBallTexture(MainMenuCtrl.Ins.user.teamdata.ballid + "");
        Ball.Ins.MyRendere.material.mainTexture = ResourceCtrl.Ins.GetBallTexture(MainMenuCtrl.Ins.user.teamdata.ballid);
        Ball.Ins.SetEffect(MainMenuCtrl.Ins.user.teamdata.balleffect);
        Ball.Ins.Hide_Effect();
        ButtonHandler.INS.SkipTrainBtn.gameObject.SetActive(false);
        ButtonHandler.INS.movectrl.enabled = false;
        GamePlayLoading.enabled = false;
        // Matches go through the lineup intro. Training hides the scoreboard, pause button and
        // teams and shows the level message instead; play begins later through StartTrainingMatch.
        if (MatchType != MatchType.training)
        {
            ButtonHandler.INS.ScoreBoard.gameObject.SetActive(true);
            ButtonHandler.INS.PuseBtn.gameObject.SetActive(true);
            ButtonHandler.INS.ResultShow.gameObject.SetActive(false);
            StartCoroutine(StartingWindowsFlow());
        }
        else
        {
            ResterGame();
            ButtonHandler.INS.ScoreBoard.gameObject.SetActive(false);
            ButtonHandler.INS.PuseBtn.gameObject.SetActive(false);
            Hud_handler.INS.gameObject.SetActive(false);
            ButtonHandler.INS.ResultShow.gameObject.SetActive(false);
            FindObjectOfType<Trainctrl>().ShowMessage(TrainigKey);
        }
    }
    /// <summary>
    /// Outside day matches, each away player gets a random status from 0 to 4, because the integer
    /// Random.Range excludes its maximum. The Reporter is looked up in the scene before loading
    /// starts.
    /// </summary>
    public void SetupGame(teamdata HTData, teamdata ATData, MatchType Type, int maxnumber, TeamName lastScoredteam, bool IsHomeIsMy)
    {
        

        if (Type != MatchType.daymatch)
        {
            for (int i = 0; i < ATData.players.Count; i++)
            {
                ATData.players[i].status = Random.Range(0, 5);
            }
        }
        RepCtrl = FindObjectOfType<Reporter>();
        StartCoroutine(LoadLevelWithProgress(HTData, ATData, Type, maxnumber, lastScoredteam, IsHomeIsMy));
    }
    /// <summary>
    /// Hides the ball, both teams and the ball-fall marker and centres the camera;
    /// StartingWindowsFlow or StartTrainingMatch turns them back on.
    /// </summary>
    public void ResterGame()
    {
        Hud_handler.INS.Ball_Fall_Pos.gameObject.SetActive(false);
        Ball.Ins.gameObject.SetActive(false);
        CameraControll.INS.GoCenter();
        HomeTeam.gameObject.SetActive(false);
        AwayTeam.gameObject.SetActive(false);
    }
    /// <summary>
    /// Intro timeline: 0.5 s, match card for 5 s, 0.5 s, home lineup for 5 s, 0.5 s, away lineup
    /// for 5 s, so play starts about 16.5 seconds after the call.
    /// </summary>
    public IEnumerator StartingWindowsFlow()
    {
        ResterGame();
        if (ActiveReporter)
            RepCtrl.SpickAboutSituation(new List<Situation> { Situation.GOD },false);
        Hud_handler.INS.Ball_Fall_Pos.gameObject.SetActive(false);
        ButtonHandler.INS.HideAll();
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(true);
        ButtonHandler.INS.LineUpCtrl.DrawMatch(HomeTeam.TeamData.teamname, AwayTeam.TeamData.teamname, homefan, Awayfan,
            HomeTeam.TeamData.logoid, AwayTeam.TeamData.logoid);
        yield return new WaitForSeconds(5);
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(true);
        ButtonHandler.INS.LineUpCtrl.DrawPlayer(HomeTeam.TeamData.players);
        // Friendly matches queue the general greeting together with the friendly one.
        if (MatchType == MatchType.Franly)
        {
            if (ActiveReporter)
                RepCtrl.SpickAboutSituation(new List<Situation> { Situation.Hello,Situation.frendlyHello }, true);
        }
        else
        {
            if (ActiveReporter)
                RepCtrl.SpickAboutSituation(new List<Situation> { Situation.Hello }, false);
        }
        yield return new WaitForSeconds(5);
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        ButtonHandler.INS.LineUpCtrl.DrawPlayer(AwayTeam.TeamData.players);
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        ButtonHandler.INS.ShowAll();

        Ball.Ins.gameObject.SetActive(true);
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(false);
        HomeTeam.gameObject.SetActive(true);
        AwayTeam.gameObject.SetActive(true);
        HomeTeam.StartGame();
        AwayTeam.StartGame();
        if (ActiveReporter)
            RepCtrl.SpickAboutSituation(new List<Situation> { Situation.StartGame }, true);
        ButtonHandler.INS.movectrl.enabled = true;

        // MyNameShow is non-null here only because LoadLevelWithProgress called GetNameText for
        // these same players.
        for (int i = 0; i < PlayerTeam.MyTeam.TeamPlayer.Count; i++)
        {
            PlayerTeam.MyTeam.TeamPlayer[i].MyNameShow.gameObject.SetActive(true);
        }
        // A resumed set where either score has already reached MaxPoint is closed through
        // GoForNewSet; otherwise play continues with a new point.
        bool IsEndSet = false;
        if (PlayedMatch.sets.Count > 0)
        {
            if (PlayedMatch.sets[PlayedMatch.sets.Count - 1].homeScore >= MaxPoint ||
                PlayedMatch.sets[PlayedMatch.sets.Count - 1].awayScore >= MaxPoint)
            {
                IsEndSet = true;
            }
        }
        if (IsEndSet)
        {
            GoForNewSet();
        }
        else
        {
            GoForNewPoint();
        }
    }
    /// <summary>
    /// Turns how the rally ended into a scorer. PithA gives the point to the opponent of the team
    /// on CourtA, PithB gives it to the team on CourtA, and Out gives it to the side that did not
    /// touch the ball last. Any other state awards no point and only plays the sound and the
    /// reporter line.
    /// </summary>
    public void ScoreState()
    {
        Ball.Ins.Hide_Effect();
        SootSound.PlaySound1();
        if (LastBallSate == BallState.PithA)
        {
            if (HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
            {
                TakePoint(TeamName.AwayTeam);
            }
            else if (AwayTeam.MyTeam.MyCourt == PlayCourt.CourtA)
            {
                TakePoint(TeamName.HomeTeam);
            }
        }
        else if (LastBallSate == BallState.PithB)
        {
            if (HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
            {
                TakePoint(TeamName.HomeTeam);
            }
            else if (AwayTeam.MyTeam.MyCourt == PlayCourt.CourtA)
            {
                TakePoint(TeamName.AwayTeam);
            }
        }
        else if (LastBallSate == BallState.Out)
        {
            if (LastTouthBallTeam == TeamName.HomeTeam)
            {
                TakePoint(TeamName.AwayTeam);
            }
            else
            {
                TakePoint(TeamName.HomeTeam);
            }
        }
        if (ActiveReporter)
            RepCtrl.SCORESTSTE();
    }
    /// <summary>
    /// Chooses the supporters' reaction before the score is incremented, so the scorer's old score
    /// is compared. With MaxPoint 15 the threshold is (int)10.5 = 10, so the "final" reaction
    /// starts once that side already has 11 points.
    /// </summary>
    public void TakePoint(TeamName ScoredTeam)
    {
        
        if (MatchType != MatchType.training)
        {
            Ins.MatchSTRING += (ScoredTeam == TeamName.AwayTeam ? "O" : "M") + "-SCORE|";
        }
        SuporterController.Suport_ScoreType SppType;
        if (ScoredTeam == TeamName.HomeTeam)
        {
            if (PlayedMatch.sets[CurSetsOfMatch].homeScore > (int)(MaxPoint * 0.7f))
            {
                SppType = SuporterController.Suport_ScoreType.MyTeam_Final;
            }
            else
            {
                SppType = SuporterController.Suport_ScoreType.MyTeam;
            }
        }
        else
        {
            if (PlayedMatch.sets[CurSetsOfMatch].awayScore > (int)(MaxPoint * 0.7f))
            {
                SppType = SuporterController.Suport_ScoreType.OppTeam_Final;
            }
            else
            {
                SppType = SuporterController.Suport_ScoreType.OppTeam;
            }
        }

        // In training, SRV_TR and SPK_TR count a home point as success and an away point as
        // failure. In RSV_TR any point counts as failure, and other keys report nothing here.
        if (MatchType == MatchType.training)
        {
            if(TrainigKey == TrainLevelKey.SRV_TR || TrainigKey == TrainLevelKey.SPK_TR)
            {
                if(ScoredTeam == TeamName.HomeTeam)
                {
                    Trainctrl.INS.NewResult(true, TrainigKey);
                }
                else
                {
                    Trainctrl.INS.NewResult(false, TrainigKey);
                }
            }
            else
            {
                if (Game_handlr.Ins.TrainigKey == TrainLevelKey.RSV_TR)
                {
                    Trainctrl.INS.NewResult(false, Game_handlr.Ins.TrainigKey);
                }
            }
        }
        SuporterController.INS.Support(SppType);
        if (ScoredTeam == TeamName.HomeTeam)
        {
            HomeTeam.GoHappy();
            AwayTeam.GoAngry();

        }
        else
        {
            HomeTeam.GoAngry();
            AwayTeam.GoHappy();
        }
        // Stops all pending coroutines and Invoke calls on both teams and their arrangers, so
        // actions from the finished rally cannot run into the next point.
        HomeTeam.StopAllCoroutines();
        AwayTeam.StopAllCoroutines();
        HomeTeam.ArangeCtrl.CancelInvoke();
        AwayTeam.ArangeCtrl.CancelInvoke();
        HomeTeam.CancelInvoke();
        AwayTeam.CancelInvoke();
        // Training records no score. CheckOneTeamNeedWhile has to run before LastScoredTeam is
        // overwritten, because it compares the new scorer with the previous one.
        if (MatchType != MatchType.training)
        {
            CheckOneTeamNeedWhile(ScoredTeam);
            LastScoredTeam = ScoredTeam;
            if (LastScoredTeam == TeamName.HomeTeam)
            {
                PlayedMatch.sets[CurSetsOfMatch].homeScore++;
            }
            else if (LastScoredTeam == TeamName.AwayTeam)
            {
                PlayedMatch.sets[CurSetsOfMatch].awayScore++;
            }
            ButtonHandler.INS.ScoreBoard.SetPoint();
            SaveGame();
        }
        // A set ends only when a side has reached MaxPoint with a lead of at least two points: for
        // example, 15-14 continues and 16-14 ends. GoForShowEndDraw only draws the end-of-set
        // panel and does not start a new set.
        if (PlayedMatch.sets[CurSetsOfMatch].homeScore >= MaxPoint ||
            PlayedMatch.sets[CurSetsOfMatch].awayScore >= MaxPoint)
        {

            if (Mathf.Abs(PlayedMatch.sets[CurSetsOfMatch].homeScore - PlayedMatch.sets[CurSetsOfMatch].awayScore) >= 2)
            {
                Analytics.CustomEvent("MathSetInfo", new Dictionary<string, object>
                {
                   {"Result",PlayedMatch.sets[CurSetsOfMatch].homeScore + "-" + PlayedMatch.sets[CurSetsOfMatch].awayScore },
                });

                // Invoke looks the method up by its string name, so renaming GoForShowEndDraw or
                // GoForNewPoint stops these delayed calls without any compile error.
                Invoke("GoForShowEndDraw", 2f);
                return;
            }
        }
        Invoke("GoForNewPoint",2f);
    }

    void GoForShowEndDraw()
    {
        ButtonHandler.INS.EndSet.DrawMatch(PlayedMatch, HomeTeam.TeamData, AwayTeam.TeamData);
    }
    /// <summary>
    /// Saves a JSON snapshot under "LastGameState" for every match type except training, daymatch
    /// and nationallegue; GoForNewSet deletes that key when the match is decided.
    /// </summary>
    public void SaveGame()
    {
        if (MatchType != MatchType.training && MatchType != MatchType.daymatch&& MatchType != MatchType.nationallegue)
        {
            JsonObject jsonObject = new RestSharp.JsonObject();
            jsonObject.Add("PlayedMatch", Ins.PlayedMatch.ToJson());
            jsonObject.Add("MatchType", Ins.MatchType.ToString());
            jsonObject.Add("CurTorID", CurTorID);
            jsonObject.Add("LastScoredTeam", LastScoredTeam.ToString());
            PlayerPrefs.SetString("LastGameState", jsonObject.ToString());
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// On a change of scorer, the team that had been scoring gets WhileInTurn set and its
    /// consecutive-serve counter reset. For example, if home scored last and away scores now,
    /// home's flag and counter change.
    /// </summary>
    public void CheckOneTeamNeedWhile(TeamName ScoredTeam)
    {
        if (LastScoredTeam != ScoredTeam)
        {
            if (LastScoredTeam == TeamName.HomeTeam)
            {
                HomeTeam.MyTeam.WhileInTurn = true;
                HomeTeam.ContunioSrvTotal = 0;
            }
            else
            {
                AwayTeam.MyTeam.WhileInTurn = true;
                AwayTeam.ContunioSrvTotal = 0;
            }
        }
    }
    /// <summary>
    /// Training first resets which sides are AI-driven for the level. Stamina is drained after
    /// every point except at 0-0 of a set, so the first point of a set costs nothing.
    /// </summary>
    public void GoForNewPoint()
    {
        Hud_handler.INS.Ball_Fall_Pos.gameObject.SetActive(false);
        if (MatchType == MatchType.training)
        {
            if (TrainigKey == TrainLevelKey.SRV_TR)
            {
                HomeTeam.AutoController = false;
                AwayTeam.AutoController = true;
            }
            else if (TrainigKey == TrainLevelKey.RSV_TR)
            {
                HomeTeam.AutoController = false;
                AwayTeam.AutoController = true;
            }
            else
            {
                HomeTeam.AutoController = true;
                AwayTeam.AutoController = true;
            }

        }


        if (PlayedMatch.sets[CurSetsOfMatch].homeScore != 0 || PlayedMatch.sets[CurSetsOfMatch].awayScore != 0)
        {
            SootSound.PlaySound1();
            Analytics.CustomEvent("PointCycle", new Dictionary<string, object>
            {
                   {"PointCycle",MatchSTRING},
            });
            for (int i = 0; i < HomeTeam.MyTeam.TeamPlayer.Count; i++)
            {                
                HomeTeam.MyTeam.TeamPlayer[i].Dic_Global_Stamina();
            }
            for (int i = 0; i < AwayTeam.MyTeam.TeamPlayer.Count; i++)
            {
                AwayTeam.MyTeam.TeamPlayer[i].Dic_Global_Stamina();
            }
        }
        MatchSTRING = string.Empty;

        // Training always hands the serve to a fixed side, home for SRV_TR and BLK_TR and away
        // otherwise, overriding any scorer.
        if (MatchType == MatchType.training)
        {
            Trainctrl.INS.CheckEndTR(TrainigKey);
            if (TrainigKey == TrainLevelKey.SRV_TR || TrainigKey == TrainLevelKey.BLK_TR)
            {
                LastScoredTeam = TeamName.HomeTeam;
            }
            else
            {
                LastScoredTeam = TeamName.AwayTeam;
            }
        }
        // The team in LastScoredTeam serves and the other receives. The away team acts only if it
        // is active, because SRV_TR training never enables it.
        if (LastScoredTeam == TeamName.HomeTeam)
        {
            ButtonHandler.INS.ScoreBoard.HomeStartService();
            HomeTeam.Start_ServiceAction();
            if (AwayTeam.gameObject.activeInHierarchy)
                AwayTeam.Start_Resive_SRV_Action();
        }
        else
        {
            ButtonHandler.INS.ScoreBoard.AwayStartService();
            if (AwayTeam.gameObject.activeInHierarchy)
                AwayTeam.Start_ServiceAction();
            HomeTeam.Start_Resive_SRV_Action();

        }
    }
    /// <summary>
    /// Gates every RepCtrl call; it is set during loading from the user's purchases.
    /// </summary>
    public bool ActiveReporter;
    /// <summary>
    /// Default target score; SetupGame overwrites it with maxnumber before any point is played.
    /// </summary>
    public int MaxPoint = 15;
    /// <summary>
    /// Resets serve counters, restores stamina, swaps courts and gives the first serve to the team
    /// that moves onto CourtA.
    /// </summary>
    public void GoForNewSet()
    {

        HomeTeam.ContunioSrvTotal = 0;
        AwayTeam.ContunioSrvTotal = 0;
        for (int i = 0; i < HomeTeam.MyTeam.TeamPlayer.Count; i++)
        {
            HomeTeam.MyTeam.TeamPlayer[i].IncStaminaForSet();
        }
        for (int i = 0; i < AwayTeam.MyTeam.TeamPlayer.Count; i++)
        {
            AwayTeam.MyTeam.TeamPlayer[i].IncStaminaForSet();
        }
        SootSound.PlaySound2();
        if (HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
        {
            HomeTeam.SetCourt(PlayCourt.CourtB);
            AwayTeam.SetCourt(PlayCourt.CourtA);
            LastScoredTeam = TeamName.AwayTeam;
        }
        else
        {
            HomeTeam.SetCourt(PlayCourt.CourtA);
            AwayTeam.SetCourt(PlayCourt.CourtB);
            LastScoredTeam = TeamName.HomeTeam;
        }

        // Home wins a set only with a strictly higher score, so a tied set counts for away. Three
        // set wins end the match, which gives a best-of-five format.
        int WinSetHome = 0; int WinSetAway = 0;
        for (int i = 0; i < PlayedMatch.sets.Count; i++)
        {

            if (PlayedMatch.sets[i].homeScore > PlayedMatch.sets[i].awayScore)
            {

                WinSetHome++;
            }
            else
            {

                WinSetAway++;
            }
        }
        // The finished match is cloned before PlayedMatch is reset, so BackMatch gets the full
        // record, and the saved state is removed so it cannot be resumed.
        if (WinSetHome >= 3 || WinSetAway >= 3)
        {

            Match W = new Match();
            W.Clone(PlayedMatch);
            PlayedMatch = new Match();
             
            PlayerPrefs.DeleteKey("LastGameState");
            WindowsCtrl.Ins.BackMatch(W, Ins.MatchType, Ins.HomeTeam.GetPlayed_Player(),false);

            Analytics.CustomEvent("MathFianlResultInfo", new Dictionary<string, object>
                {
                   {"Result",WinSetHome.ToString() + "-" + WinSetAway.ToString() },
                });
            return;
        }
        // The new set's id equals its index in PlayedMatch.sets, which keeps CurSetsOfMatch
        // consistent with the list.
        CurSetsOfMatch++;
        PlayedMatch.sets.Add(new Set(CurSetsOfMatch, 0, 0));
        ButtonHandler.INS.ScoreBoard.NewSet(WinSetHome, WinSetAway);
        GoForNewPoint();
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Decides who serves the next point; it is written by SetupGame, TakePoint, GoForNewSet and
    /// the training paths.
    /// </summary>
    private TeamName LastScoredTeam;
    public bool IsAmatureUser = true;
    /// <summary>
    /// SRV_TR leaves the away team inactive, which is why GoForNewPoint checks activeInHierarchy.
    /// The serving side follows the same key rule GoForNewPoint uses in training.
    /// </summary>
    public void StartTrainingMatch(TrainLevelKey Key)
    {
        ButtonHandler.INS.LineUpCtrl.gameObject.SetActive(false);
        HomeTeam.gameObject.SetActive(true);
        if(Key != TrainLevelKey.SRV_TR)
        {
            AwayTeam.gameObject.SetActive(true);
        }
        
        if (Key == TrainLevelKey.SRV_TR || Key == TrainLevelKey.BLK_TR)
        {
            LastScoredTeam = TeamName.HomeTeam;
        }
        else
        {
            LastScoredTeam = TeamName.AwayTeam;
        }
        Ball.Ins.gameObject.SetActive(true);
        GoForNewPoint();
        ButtonHandler.INS.movectrl.enabled = true;
        Hud_handler.INS.gameObject.SetActive(true);
        ButtonHandler.INS.ResultShow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns to the menu first and then marks the current training level as completed.
    /// </summary>
    public void EndTraining()
    {
        WindowsCtrl.Ins.GoMenuFromGamePlay();
        Trainctrl.INS.CompleteLevel(TrainigKey);
    }
}
