/*
 * Runs one volleyball side's rally logic. It sets up players from team data, rotates positions,
 * and drives the serve, receive, pass, spike and block phases, then hands play to the other side's
 * handler. Each phase sets MyTeam.State and ActionState and may start a coroutine that reads
 * ButtonHandler input every frame, or uses random choices when AutoController is set.
 * StopAllCoroutines at several phase starts ends whatever loop was running before. Ball contact
 * enters through BallCollidPlayHand, which picks SendBall_Resive, SendBall_Pass or SendBall_Spack
 * by ActionState, and each of these ends in a Ball.Ins launch. Two handlers are linked through
 * OppTeam and write each other's RemainingDast and Blokers, while role fields swapped during a
 * rally are restored from the BasicPost and Strt_Point_Post snapshots.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//**********************************
public class Team_handler : MonoBehaviour {
    #region Variables
    //------------------
    public bool AutoController;
    //------------------
    public GamePlay_Team MyTeam;
    /// <summary>
    /// Holds the kit names and player records. Initilize_Team pairs players[i] with the i-th child
    /// handler and copies players[6] into the substitute, so it needs at least seven entries.
    /// </summary>
    public teamdata TeamData;
    public Team_Game_Arange ArangeCtrl;
    /// <summary>
    /// Must point at the other side's handler. Methods here write its RemainingDast and Blokers,
    /// stop its coroutines and start its attack directly.
    /// </summary>
    public Team_handler OppTeam;
    /// <summary>
    /// Looks up techniques by name ("Block", "Spk_Up"). SendBall_Pass also moves and rotates its
    /// transform onto the target hitter so the Spk_Up action point is measured from that hitter.
    /// </summary>
    public TechniqueController Tctrl;
	//------------------
	public Texture2D MyHKit;
	public Texture2D MyAKit;
    //------------------
   public int RemainingDast;
   /// <summary>
   /// Set to "JumpServicing" or "WaveServicing" when the serve type is chosen. The receiving side
   /// compares it to "WaveServicing" to pick the receive animation.
   /// </summary>
   public string LastSRVType;
    /// <summary>
    /// Lateral (z) aim of the serve. The human player moves it with the stick while aiming, and
    /// SendServTime sets it to a random value in -5.5..5.5 for the auto side.
    /// </summary>
    public float SRV_Z_POS;
    /// <summary>
    /// Counts serves outside training. Each one adds 50 to the button speed given to ButtonHandler
    /// at the next human serve.
    /// </summary>
    public int ContunioSrvTotal;
    /// <summary>
    /// Last non-neutral stick direction. It is reset to Non at receive start and after each receive
    /// contact, so if the stick is never moved the pass and receive use Non.
    /// </summary>
    public TouchStick.StickDir LastActiveDir;
    /// <summary>
    /// Optional marker for the serve landing point; every use checks it for null first.
    /// </summary>
    public GameObject Show_Srv_Fall_Pos;
    //--- select resive player
    public Player_Handler ResivePlayer;
    /// <summary>
    /// Player the pass is aimed at and who spikes next, chosen by GetPassTargetWithAxis.
    /// </summary>
    public Player_Handler TargetHiter;
    /// <summary>
    /// Player who plays the second ball, chosen by SelectBest_Setter after a receive that can be
    /// sent.
    /// </summary>
    public Player_Handler SetterPlayer;
    //--- Selct Bloker
    public Player_Handler LBloker;
    public Player_Handler CBloker;
    public Player_Handler RBloker;
    /// <summary>
    /// Reset to OneMode at each defence start. The block controllers switch it to TowMode or
    /// ThereMode, and the inequality checks there stop a repeated press from rebuilding the same
    /// block.
    /// </summary>
    private BlockType MyBlockType;
    /// <summary>
    /// Rotation counter in 1..6, advanced by Wheel and wrapping from 6 back to 1.
    /// Start_DefenceAction uses it to pick blockers after a serve.
    /// </summary>
    public int WheelCount;
    /// <summary>
    /// Set by SendBall_Spack. The opponent's StateController_Atack reads it and passes false to the
    /// receive animation when it is true and true when it is false.
    /// </summary>
    public bool FastSpack;
    /// <summary>
    /// Counts receive sends. Support_Jav plays only when it is already above 0. The receiving side
    /// starts at 0 and the serving side at 1, so the first receive after a serve is silent.
    /// </summary>
    private int TrueResive;
    /// <summary>
    /// Baseline role holders in the fixed order Setter, RHiter, SHiter, Lhiter, OHiter, Libro.
    /// Reset_Post reads the same six indexes back.
    /// </summary>
    private List<Player_Handler> BasicPost = new List<Player_Handler>();
    /// <summary>
    /// Role snapshot taken at serve, receive start and after a serve's block swaps. Rest_Point_Post
    /// restores it to undo setter swaps made during the rally.
    /// </summary>
    private List<Player_Handler> Strt_Point_Post = new List<Player_Handler>();
    /// <summary>
    /// Players who jump when a block is triggered. Start_DefenceAction always puts CBloker in it,
    /// so the list is never empty while blocking.
    /// </summary>
    public List<Player_Handler> Blokers = new List<Player_Handler>();
    //******************************
    #endregion

    #region Initilize
    //************************
    public void StartGame(){

        // Forwards the game start to each on-court player handler.
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            MyTeam.TeamPlayer[i].StartGame ();
        }
    }
    //----------------------
    public List<string> GetPlayed_Player(){
        // Collects the data ids of the on-court players plus the substitute, in TeamPlayer order.
        List<string> PlayedPlayerImModel_Ids = new List<string>();
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            PlayedPlayerImModel_Ids.Add(MyTeam.TeamPlayer[i].Play_data.data.id);
        }
        // OutPlayer is only created in Initilize_Team, so before that only the court players are
        // listed.
        if(MyTeam.OutPlayer!=null) PlayedPlayerImModel_Ids.Add(MyTeam.OutPlayer.id);
        return PlayedPlayerImModel_Ids;
    }
    //*************************
    public void Reset_Post(){
        // Needs six entries in BasicPost. After Initilize_Team this makes the first child handler
        // the Setter through to the sixth as Libro, and fewer than six children would throw here.
        MyTeam.Setter = BasicPost[0];
        MyTeam.RHiter = BasicPost[1];
        MyTeam.SHiter = BasicPost[2];
        MyTeam.Lhiter = BasicPost[3];
        MyTeam.OHiter = BasicPost[4];
        MyTeam.Libro = BasicPost[5];
    }
    //********************
    public void Set_basic_Post(){
        // Rebuilds the baseline from the current roles. Start_ServiceAction calls it after
        // swapping libero and SHiter so that later Reset_Post calls keep that swap.
        BasicPost.Clear();
        BasicPost.Add(MyTeam.Setter);
        BasicPost.Add(MyTeam.RHiter);
        BasicPost.Add(MyTeam.SHiter);
        BasicPost.Add(MyTeam.Lhiter);
        BasicPost.Add(MyTeam.OHiter);
        BasicPost.Add(MyTeam.Libro);
    }
    //*************************
    public void Set_Point_Post(){
        // Saves the current roles with the same six-slot layout as BasicPost so Rest_Point_Post
        // can restore them.
        Strt_Point_Post.Clear();
        Strt_Point_Post.Add(MyTeam.Setter);
        Strt_Point_Post.Add(MyTeam.RHiter);
        Strt_Point_Post.Add(MyTeam.SHiter);
        Strt_Point_Post.Add(MyTeam.Lhiter);
        Strt_Point_Post.Add(MyTeam.OHiter);
        Strt_Point_Post.Add(MyTeam.Libro);
    }
    //************************
    public void Rest_Point_Post(){
        // Puts back the roles saved by Set_Point_Post. Calling it before any snapshot exists would
        // throw, because the list would be empty.
        MyTeam.Setter = Strt_Point_Post[0];
        MyTeam.RHiter = Strt_Point_Post[1];
        MyTeam.SHiter = Strt_Point_Post[2];
        MyTeam.Lhiter = Strt_Point_Post[3];
        MyTeam.OHiter = Strt_Point_Post[4];
        MyTeam.Libro = Strt_Point_Post[5];
    }
    //************************** set all data that recived from server
    public void Initilize_Team(TeamName MyName){
        // A new team starts in rotation 1, which Start_DefenceAction uses to pick blockers.
        WheelCount = 1;

        // The order of the child handlers found here decides each player's TeamPlayer index, which
        // data record they get and their first role.
        Player_Handler[] AllPlayer_Handler = transform.GetComponentsInChildren<Player_Handler>();
               
        // Both lists are cleared so that running the setup again does not duplicate players.
        MyTeam.TeamPlayer.Clear();
        BasicPost.Clear();
        for (int i = 0; i < AllPlayer_Handler.Length; i++) {
            MyTeam.TeamPlayer.Add(AllPlayer_Handler[i]);
            // BasicPost gets the same order, which Reset_Post below turns into the starting roles.
            BasicPost.Add(AllPlayer_Handler[i]);
        }
 
        MyTeam.MyTeamName = MyName;


		// Training uses two fixed kits, with home and away swapped between the two teams so the
		// sides differ.
		if(Game_handlr.Ins.MatchType == MatchType.training){
			if(MyTeam.MyTeamName == TeamName.HomeTeam){
				MyHKit = ResourceCtrl.Ins.GetKit("R") ;
				MyAKit = ResourceCtrl.Ins.GetKit("B");
			}else{
				MyHKit = ResourceCtrl.Ins.GetKit("B") ;
				MyAKit = ResourceCtrl.Ins.GetKit("R");
			}
		}else{
			// In a match the kit names come from the team data.
			MyHKit = ResourceCtrl.Ins.GetKit(TeamData.homeshirt);
			MyAKit = ResourceCtrl.Ins.GetKit(TeamData.awayshirt);
		}




        // Cached here and fetched again in SetCourt, so either call can come first.
        ArangeCtrl = GetComponent<Team_Game_Arange>();

     

        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            MyTeam.TeamPlayer[i].Myteam = this;// TeamName Mam in Bazikon
            // Index i ties the i-th child handler to TeamData.players[i].
            MyTeam.TeamPlayer[i].Initilize(TeamData.players[i]);// this function Set Name , Sharte and Irs data
        }
        // A fresh record holds a copy of the seventh player as the substitute that CheckLibroOut
        // swaps with.
        MyTeam.OutPlayer = new player();
        MyTeam.OutPlayer.Clone(TeamData.players[6]);

        // Applies the starting roles from BasicPost built above.
        Reset_Post();
    }
    /// <summary>
    /// Get Court And Set Zone , And Direct To Player 
    /// </summary>
    /// <param name="P"></param>
    public void SetCourt(PlayCourt P){
        // Looked up again so the zone can be set even if Initilize_Team has not run yet.
        ArangeCtrl = GetComponent<Team_Game_Arange>();
        MyTeam.MyCourt = P;

        // Court A gets ZoneA and any other court gets ZoneB. The zone supplies every position used
        // for arrangement, passes and spikes.
        if (MyTeam.MyCourt == PlayCourt.CourtA)
            ArangeCtrl.MyZone = Game_handlr.Ins.ZoneA;
        else    ArangeCtrl.MyZone = Game_handlr.Ins.ZoneB;

     
       

        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            // Each player gets the zone's forward value, which later serves as the y rotation of
            // the spiked ball.
            MyTeam.TeamPlayer[i].ForwardAngle = ArangeCtrl.MyZone.forward;
        }
    }
    #endregion

    #region ServiceAction
    //-----------------------------
    public void Start_ServiceAction(){
        // Set Player Remaining Dast -------------------
        RemainingDast = 0;
        // The serving side is set to 0 and the receiving side to 3.
        OppTeam.RemainingDast = 3;

   
        // Human serve speed grows with consecutive serves. For example, after two counted serves
        // 100 is added to the server's ButtonAddSpeed.
        if(!AutoController)
           ButtonHandler.INS.HandelSpeed(MyTeam.TeamPlayer[0].Play_data.ButtonAddSpeed+(ContunioSrvTotal*50));
        // Roles go back to the baseline before the point snapshot is taken below.
        Reset_Post();

        if (Show_Srv_Fall_Pos != null) Show_Srv_Fall_Pos.SetActive(true);

        //----report-----
        if (Game_handlr.Ins.ActiveReporter) {
            List<Situation> MySituation = new List<Situation>();
            MySituation.Add(Situation.P_SRV);
            Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, true);
        }
        //------------------------
        TrueResive = 1; // ready disable Sound RSV
        // Only the human side switches the buttons into the serve layout.
        if(!AutoController) ButtonHandler.INS.Srvice_State();
        SRV_Z_POS = 0;
        ButtonHandler.INS.Restart();
        // Ends any attack, block or earlier serve loop still running on this handler before the
        // new serve coroutine starts.
        StopAllCoroutines();
        Game_handlr.Ins.LastBallSate = BallState.OutGame;
        // Taken after Reset_Post, so Rest_Point_Post during this point returns to the baseline
        // roles.
        Set_Point_Post();//----save point post


        // Chek To Wheel ---------------------------------
        if (MyTeam.WhileInTurn) {
            MyTeam.WhileInTurn = false;
            Wheel();
        }

        // Chek Set If Center Setter Chenge..------------------
        CheckLibroOut();
        // Chek To Set Libro In Setter porn
        if (MyTeam.TeamPlayer[3] == MyTeam.Libro) {
            Player_Handler Temp = MyTeam.SHiter;
            MyTeam.SHiter = MyTeam.Libro;
            MyTeam.Libro = Temp;

            Set_basic_Post();
        }

        // Clears the ball's UnderToor flag at each serve start.
        if (Ball.Ins.UnderToor) Ball.Ins.UnderToor = false;


        // -------------------------------------------------
        MyTeam.State = TeamState.Service;
        // The serve loop below starts in P_Servicing, where the stick walks the server and the
        // buttons pick the serve type.
        MyTeam.ActionState = TeamState_Action.P_Servicing;
        //-----------
        ArangeCtrl.Set_Srv_Arange();
        //-----------
        if (AutoController) {//---auto player service
            // The auto side picks its serve type after a delay. The human side is handled every
            // frame by StateController_Service.
            StartCoroutine(AutoPlay_Service());
        } else {
            //-----player servie
            StartCoroutine(StateController_Service());
        }
        //------------
       
        
        Game_handlr.Ins.ExBall.SetWithMe(MyTeam.TeamPlayer[0].transform);
        // Index 0 is always the server. Indexes 1 to 3 get true and 4 to 5 get false for their
        // idle state.
        MyTeam.TeamPlayer[0].GoState_PSRV();
        MyTeam.TeamPlayer[1].GoState_IDL_SEND_SRV(true);
        MyTeam.TeamPlayer[2].GoState_IDL_SEND_SRV(true);
        MyTeam.TeamPlayer[3].GoState_IDL_SEND_SRV(true);

        MyTeam.TeamPlayer[4].GoState_IDL_SEND_SRV(false);
        MyTeam.TeamPlayer[5].GoState_IDL_SEND_SRV(false);

        //----------
        if (MyTeam.MyCourt == PlayCourt.CourtA)
            CameraControll.INS.GoASRV();
        else
            CameraControll.INS.GoBSRV();
    }
    //---- Auto Player Service Action
    public IEnumerator AutoPlay_Service() {
        // One second of idle before the auto server acts.
        yield return new WaitForSeconds(1.0f);

        //-------- Chek To Jump-Serv or Wave-Serv
        bool IsJump = false;
        // Training always uses the wave serve.
        if (Game_handlr.Ins.MatchType == MatchType.training) {
            IsJump = false;
        } else {
                // The integer Random.Range(0, 2) returns 0 or 1, so outside training jump and wave
                // serves are equally likely.
                IsJump = (Random.Range(0, 2) == 0) ? true : false;
        }

        if (IsJump) {
            MyTeam.TeamPlayer[0].GoState_JumpSRV();
            MyTeam.ActionState = TeamState_Action.JumpServicing;
            LastSRVType =  "JumpServicing";
        } else {
            MyTeam.TeamPlayer[0].GoState_WaveSrv();
            MyTeam.ActionState = TeamState_Action.WaveServicing;
            LastSRVType =  "WaveServicing";
        }
    }
    //-----------------------------
    public IEnumerator StateController_Service(){
        // Runs once per frame until StopAllCoroutines ends it at a later phase start.
        while (true) {
            // Before a serve type is chosen, button 1 picks the jump serve and button 2 the wave
            // serve, and the stick walks the server along z.
            if(MyTeam.ActionState == TeamState_Action.P_Servicing){
                //-------- buttons
                if (ButtonHandler.INS.Button1_press_rate > 0){
                    //-------- Chek To Jump-Serv or Wave-Serv
                    MyTeam.TeamPlayer[0].GoState_JumpSRV();
                    MyTeam.ActionState = TeamState_Action.JumpServicing;
                    LastSRVType = "JumpServicing";
                } else if (ButtonHandler.INS.Button2_press_rate > 0){
                    //-------- Chek To Jump-Serv or Wave-Serv
                    MyTeam.TeamPlayer[0].GoState_WaveSrv();
                    MyTeam.ActionState = TeamState_Action.WaveServicing;
                    LastSRVType = "WaveServicing";
                }
                //------ Move Player
                TouchStick.StickDir Dir = ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir();

                // Up or up-right retargets the server one unit forward each frame while z is below
                // 4, and the down branch keeps z above -4.
                if (Dir == TouchStick.StickDir.U || Dir == TouchStick.StickDir.UR) {
                    Vector3 PLyrPos = MyTeam.TeamPlayer[0].transform.position;
                    if (PLyrPos.z < 4)
                        MyTeam.TeamPlayer[0].moveCtrl.MoveTo(MyTeam.TeamPlayer[0].transform.position + Vector3.forward, Player_Move.MoveType.Run_Side,false);//--------not Childe
                }
                if (Dir == TouchStick.StickDir.D || Dir == TouchStick.StickDir.DR) {
                    Vector3 PLyrPos = MyTeam.TeamPlayer[0].transform.position;
                    if (PLyrPos.z > -4)
                        MyTeam.TeamPlayer[0].moveCtrl.MoveTo(MyTeam.TeamPlayer[0].transform.position + Vector3.back, Player_Move.MoveType.Run_Side,false);//--------not Childe
                }
                
                //------------------
            }else{
                //------ Move Ball Syc with player
                TouchStick.StickDir Dir = ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir();

                // After the serve type is chosen, the stick moves the aim instead. For example,
                // ServiceSideSpeed 3 at 60 frames per second moves it 0.05 per frame.
                if (Dir == TouchStick.StickDir.U || Dir == TouchStick.StickDir.UR) {
						SRV_Z_POS += Game_handlr.Ins.GamePlayBalanceCtrl.ServiceSideSpeed*Time.deltaTime;
                }
                if (Dir == TouchStick.StickDir.D || Dir == TouchStick.StickDir.DR) {
						SRV_Z_POS -= Game_handlr.Ins.GamePlayBalanceCtrl.ServiceSideSpeed*Time.deltaTime;
                }

                // The preview depth is linear in the press rate. For example, MaxServiceBoard 10
                // at a rate of 60 gives 6.
                float ServiceBoard = 0;
                if(MyTeam.ActionState == TeamState_Action.JumpServicing){
                    ServiceBoard = Game_handlr.Ins.GamePlayBalanceCtrl.MaxServiceBoard*ButtonHandler.INS.Button1_press_rate/100;
                }else if(MyTeam.ActionState == TeamState_Action.WaveServicing){
                    ServiceBoard = Game_handlr.Ins.GamePlayBalanceCtrl.MaxServiceBoard*ButtonHandler.INS.Button2_press_rate/100;
                }
                // On court B the depth offset is negated so it points the other way along x.
                if(MyTeam.MyCourt == PlayCourt.CourtB) ServiceBoard *= -1;

                // The child position is only a template, because x, y and z are all overwritten
                // below.
                Vector3 TempPos = OppTeam.ArangeCtrl.MyZone.Resive_Srv_Pos[0].GetChild(5).position;
                TempPos.z = SRV_Z_POS;
                TempPos.x = MyTeam.TeamPlayer[0].transform.position.x + ServiceBoard;
                TempPos.y = 0.1f;
                //------------
                if (Show_Srv_Fall_Pos != null)
                    Show_Srv_Fall_Pos.transform.position = TempPos;
            }
            //-----
            yield return null;
        }
    }
    //--------------------------
    public void SendServTime(){ 
        // Outside training each serve adds "M-SRV|" for a human side or "O-SRV|" for an auto side
        // to the match string and counts toward ContunioSrvTotal.
        if(Game_handlr.Ins.MatchType != MatchType.training){
            Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-SRV|"; 
            ContunioSrvTotal++;
        }
        // In training each serve counts as a new try.
        if(Game_handlr.Ins.MatchType == MatchType.training) Trainctrl.INS.NewTray();
        // Active Ball Effect -------------------
        Ball.Ins.Show_Effect();
        // Dactivr fal-Pos
        if (Show_Srv_Fall_Pos != null) Show_Srv_Fall_Pos.SetActive(false);
        //---report--
        Game_handlr.Ins.lastacton = TeamState_Action.WaveServicing;
        if (Game_handlr.Ins.ActiveReporter) {
            List<Situation> MySituation = new List<Situation>();
            MySituation.Add(Situation.Send_SRV);
            Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
        }
        //-----------
        BallSoundCtrl.INS.Play_Serv();
        // From here the ball counts as in play.
        Game_handlr.Ins.LastBallSate = BallState.InGame; //---set ball state
        // Chek Auto
        if (AutoController) {
            // The auto side aims at a random lateral point.
            SRV_Z_POS = Random.Range(-5.5f, 5.5f);
        }
        // Chek Auto
        if (AutoController) {
            if(MyTeam.ActionState == TeamState_Action.JumpServicing){
                // The integer Random.Range(55, 85) gives a press rate from 55 to 84 for whichever
                // serve type was chosen.
                ButtonHandler.INS.Button1_press_rate = Random.Range(55, 85);
            }else{
                ButtonHandler.INS.Button2_press_rate = Random.Range(55, 85);
             }
        }
        //----------------------
        float ServiceBoard = 0;
        if(MyTeam.ActionState == TeamState_Action.JumpServicing){
			// Half of the board comes from the press rate up to 50 (BI) and half from the part
			// above 50 (AI). For example, MaxServiceBoard 10 at rate 25 gives BI = 5*25/50 = 2.5
			// and AI = 0.
			float BI = Game_handlr.Ins.GamePlayBalanceCtrl.MaxServiceBoard*0.5f;
			float AI = Game_handlr.Ins.GamePlayBalanceCtrl.MaxServiceBoard*0.5f;
			BI = BI * Mathf.Clamp(ButtonHandler.INS.Button1_press_rate,0,50)/50;
			AI = AI * ((Mathf.Clamp(ButtonHandler.INS.Button1_press_rate,50,100)-50)/50);
			ServiceBoard = BI+AI;
        }else if(MyTeam.ActionState == TeamState_Action.WaveServicing){
			float BI = Game_handlr.Ins.GamePlayBalanceCtrl.MaxServiceBoard*0.5f;
			float AI = Game_handlr.Ins.GamePlayBalanceCtrl.MaxServiceBoard*0.5f;
			// The wave serve splits at 30 instead. For example, MaxServiceBoard 10 at rate 15
			// gives BI = 5*15/30 = 2.5 and AI = 0.
			BI = BI * Mathf.Clamp(ButtonHandler.INS.Button2_press_rate,0,30)/30;
			AI = AI * ((Mathf.Clamp(ButtonHandler.INS.Button2_press_rate,30,100)-30)/70);
			ServiceBoard  = BI+AI;
        }
        // As in the preview, court B mirrors the depth offset.
        if(MyTeam.MyCourt == PlayCourt.CourtB) ServiceBoard *= -1;

        // Again only a template; all three components are replaced below.
        Vector3 TempPos = OppTeam.ArangeCtrl.MyZone.Resive_Srv_Pos[0].GetChild(5).position;

       
        TempPos.z = SRV_Z_POS;
        TempPos.x = MyTeam.TeamPlayer[0].transform.position.x + ServiceBoard;
        //-------------------
            TempPos.y = 0.5f;
            TempPos.z += Random.Range(-1.5f, 1.5f);
            TempPos.x += Random.Range(-1.5f, 1.5f);
        


        // Called before the launch below.
        Ball.Ins.OffFlow();
        //---------------
        MyTeam.TeamPlayer[0].Dic_Action_Stamina();
        Ball.BallWay V0 =new Ball.BallWay();
        if(MyTeam.ActionState == TeamState_Action.JumpServicing){
            // Launch angle and gravity come from the balance curves for the server's service power
            // and current stamina, with separate curves for jump and wave.
            float Alpha = Game_handlr.Ins.GamePlayBalanceCtrl.JumpService.GetAngle(MyTeam.TeamPlayer[0].Play_data.data.servicepower,MyTeam.TeamPlayer[0].Play_data.PlayStamina);
            float Gravi = Game_handlr.Ins.GamePlayBalanceCtrl.JumpService.GetGravity(MyTeam.TeamPlayer[0].Play_data.data.servicepower,MyTeam.TeamPlayer[0].Play_data.PlayStamina);   
            V0 = Ball.Ins.SendToPos(TempPos, Alpha, Gravi);
        }else{
            float Alpha = Game_handlr.Ins.GamePlayBalanceCtrl.WaveService.GetAngle(MyTeam.TeamPlayer[0].Play_data.data.servicepower,MyTeam.TeamPlayer[0].Play_data.PlayStamina);
            float Gravi = Game_handlr.Ins.GamePlayBalanceCtrl.WaveService.GetGravity(MyTeam.TeamPlayer[0].Play_data.data.servicepower,MyTeam.TeamPlayer[0].Play_data.PlayStamina);
            V0 = Ball.Ins.SendToPos(TempPos, Alpha, Gravi);
        }
        //-----------
        Hud_handler.INS.Ball_Fall_Pos.position = new Vector3(V0.fallpos.x, 0, V0.fallpos.z);
        // The serving side goes straight to blocking, with FromSrv true so blockers follow
        // WheelCount.
        Start_DefenceAction(true);
        // Resets the buttons, which turns off the jump and wave serve buttons.
        ButtonHandler.INS.Restart();//---deactive jump and wave btn.
        // Records this side as the last to touch the ball.
        Game_handlr.Ins.LastTouthBallTeam = MyTeam.MyTeamName;//---- track last ball to change play back
        CameraControll.INS.FreeMoving(V0.fallpos);

        // The opponent starts receiving only if its object is active.
        if (OppTeam.gameObject.activeInHierarchy)
            OppTeam.Start_AtackAction(true);

        // Sets the opponent to 3 again after its attack has started.
        OppTeam.RemainingDast = 3;
    }
    #endregion

    #region ResiveAction
    //-----------------------------
    public void Start_Resive_SRV_Action(){
        // Resets the roles and then takes the point snapshot, so this rally restores to the
        // baseline.
        Reset_Post();
        Set_Point_Post();
        // A stick left neutral for the whole receive leaves Non, which SendBall_Resive turns into
        // a random direction.
        LastActiveDir = TouchStick.StickDir.Non;
        // Starting at 0 keeps the support sound off for the first receive of this serve.
        TrueResive = 0;
        // Ends any earlier loop before the receive-direction tracker starts.
        StopAllCoroutines();
        //---- Set Arange for Resive SRV
        MyTeam.State = TeamState.Resive_Service ;
        MyTeam.ActionState = TeamState_Action.Wait_To_Resive_Servicing;
        ArangeCtrl.Set_Srv_Rsv_Arange();//---set arange
        StartCoroutine(StateController_ResiveService());
        //---- Set Plyr Pos
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            MyTeam.TeamPlayer[i].GoState_IDL_RSV_SRV();
        }
 
        // Only the team held in Game_handlr.Ins.PlayerTeam changes the button layout.
        if(this == Game_handlr.Ins.PlayerTeam)
	        ButtonHandler.INS.State_rsv();
    }
    /// <summary>
    /// Keeps the last non-neutral stick direction every frame until the next phase stops this
    /// coroutine.
    /// </summary>
    public IEnumerator StateController_ResiveService(){
        while (true) {
            if(ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir() != TouchStick.StickDir.Non){

                LastActiveDir = ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir();
            }
            yield return null;
        }
    }
    //--------------------------
    public void SelectResivePayer(){
        // Roles are restored first so the receiver is chosen among the snapshot's role holders.
        Rest_Point_Post();
        //-------
        Vector3 Ball_FallPOs = Hud_handler.INS.Ball_Fall_Pos.position;
        // Heights are dropped so distance is measured along the ground only.
        Ball_FallPOs.y = 0;
        CameraControll.INS.FreeMoving(Ball_FallPOs);

        // Get All Player Distence From Ball FallPOS
        float BestDist = 10000;
        int Index = 0;
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            // Players already doing an action are skipped.
            if (!MyTeam.TeamPlayer[i].Play_data.doing_IsAction()) {
                Vector3 PlayerPos = MyTeam.TeamPlayer[i].transform.position;
                PlayerPos.y = 0;

                float Dist = Vector3.Distance(PlayerPos, Ball_FallPOs);
                if (Dist < BestDist) {
                    BestDist = Dist;
                    Index = i;
                }
            }
        }
        // Ties keep the earlier index, because only a strictly smaller distance replaces the best
        // one.
        ResivePlayer = MyTeam.TeamPlayer[Index];

    }

    public void CheckStat(){
    }
    //---------------
    public void Start_AtackAction(bool FromSRV){
        // ActionState Resiveing is what BallCollidPlayHand checks on the first contact.
        MyTeam.State = TeamState.Attaking;
        MyTeam.ActionState = TeamState_Action.Resiveing;
        StartCoroutine(StateController_Atack(FromSRV));
    }
    /// <summary>
    /// The short wait lets the fall point from the incoming send settle before the receiver is
    /// picked.
    /// </summary>
    private IEnumerator StateController_Atack(bool FromSRV){
        yield return new WaitForSeconds(0.1f);
        SelectResivePayer();

        // Nobody moves to receive unless the ball is predicted to land in this court.
        if (ArangeCtrl.InMyCourt(Hud_handler.INS.Ball_Fall_Pos.position)) {
            if (FromSRV) {
                // Set Ready For Resive
                ArangeCtrl.InGameAttackArange(true);
				// Against an amateur user, the auto side waits an extra balance-defined time
				// before receiving a serve.
				if(Game_handlr.Ins.IsAmatureUser && AutoController ){
					yield return new WaitForSeconds(Game_handlr.Ins.GamePlayBalanceCtrl.DelayRSVAmatureTime);
				}
                // A wave serve passes true to the receive animation and a jump serve passes false.
                ResivePlayer.GoSatate_ResiveBall(OppTeam.LastSRVType == "WaveServicing" ? true : false);
            } else {
                // Best Guy For Resive
                ResivePlayer.GoSatate_ResiveBall((OppTeam.FastSpack)?(false):(true));
                // Set Ready For Resive
                ArangeCtrl.InGameAttackArange(true);
            }
            
        }
        // The loop below only updates the human pass target. It runs until another phase stops it.
        yield return new WaitForSeconds(0.1f);
        while (true) {
            //----- Active Siknal From Arrow
            if (!AutoController) {
                // While passing, the last stick direction picks the pass target and the HUD marks
                // that player.
                if(MyTeam.ActionState == TeamState_Action.Passing){
                    if (ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir() != TouchStick.StickDir.Non) {
                        LastActiveDir = ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir();
                    }

                    TouchStick.StickDir MyDir = ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir();
                    if (MyTeam.MyCourt == PlayCourt.CourtB) {
                        MyDir = ButtonHandler.INS.Dir_Invers_To_CourtB();
                    }
                    

                    TargetHiter = GetPassTargetWithAxis(LastActiveDir);

                    Hud_handler.INS.Show_Target_Hiter(TargetHiter.transform);
                }
            }
            //-----------
            yield return null;
        }
    }
    //------------------
    public void Start_DefenceAction(bool FromSrv){

        // Each defence starts with a one-player block of CBloker alone.
        MyBlockType = BlockType.OneMode;
        Blokers.Clear();

        // After a serve, blockers depend on the rotation. In open play they are always RHiter,
        // SHiter and Lhiter.
        if(FromSrv){
            // Select Blocker
            if(WheelCount == 1){
                RBloker = MyTeam.RHiter;
                CBloker = MyTeam.SHiter;
                LBloker = MyTeam.Lhiter;
            }else if(WheelCount == 2){
                RBloker = MyTeam.SHiter;
                CBloker = MyTeam.Lhiter;
                LBloker = MyTeam.OHiter;
            }else if (WheelCount == 3) {
                // Rotation 3 also swaps the RHiter and OHiter roles so the right players stand
                // ready to block.
                RBloker = MyTeam.Lhiter;
                CBloker = MyTeam.OHiter;
                LBloker = MyTeam.SHiter;
                // Set Redy Post For Blok from LC
                if (FromSrv) {
                    Player_Handler Temp = MyTeam.RHiter;
                    MyTeam.RHiter = MyTeam.OHiter;
                    MyTeam.OHiter = Temp;
                }
            } else if (WheelCount == 4) {
                // Rotation 4 makes two swaps. Starting with O=a, L=b, R=c, the first swap gives
                // O=b and L=a, and the second gives R=b and O=c.
                RBloker = MyTeam.OHiter;
                CBloker = MyTeam.SHiter;
                LBloker = MyTeam.Setter;
                // Set Redy Post For Blok from LC
                if (FromSrv) {
                    Player_Handler Temp = MyTeam.OHiter;
                    MyTeam.OHiter = MyTeam.Lhiter;
                    MyTeam.Lhiter = Temp;

                    Temp = MyTeam.RHiter;
                    MyTeam.RHiter = MyTeam.OHiter;
                    MyTeam.OHiter = Temp;
                }
            }else if(WheelCount == 5){
                RBloker = MyTeam.SHiter;
                CBloker = MyTeam.Setter;
                LBloker = MyTeam.RHiter;
            }else if(WheelCount == 6){
                RBloker = MyTeam.RHiter;
                CBloker = MyTeam.Setter;
                LBloker = MyTeam.SHiter;
            }
        }else{
            RBloker = MyTeam.RHiter;
            CBloker = MyTeam.SHiter;
            LBloker = MyTeam.Lhiter;
        }

        // In one-block mode only the centre blocker goes into Blokers.
        Blokers.Add(CBloker);
        // Active For Blocker, special Meni Kingout
        // normal beshe Blok zadand, return beshe Baresi kone
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            // Players outside the three candidates turn to follow the ball.
            if (MyTeam.TeamPlayer[i] != CBloker && MyTeam.TeamPlayer[i] != LBloker && MyTeam.TeamPlayer[i] != RBloker) {
                MyTeam.TeamPlayer[i].Play_data.Current_Rotation_Mode = Player_Rotition_mode.FollowBall;
            }
        }

        //----------------
        if (FromSrv) {
            // The snapshot is taken after the rotation swaps, so restores in this point keep the
            // blocking roles.
            Set_Point_Post();
        }

        //------------
        if(this == Game_handlr.Ins.PlayerTeam)
            ButtonHandler.INS.State_blk();
        // ActionState is set to SelBloker and then to Bloking within this same call, so the block
        // loop starts in Bloking.
        MyTeam.State = TeamState.Defencing;
        MyTeam.ActionState = TeamState_Action.SelBloker;
        // Only open-play defence rearranges the court. After a serve the serve arrangement stays
        // in place.
        if (!FromSrv)
            ArangeCtrl.InGameDefenceArange();

        MyTeam.ActionState = TeamState_Action.Bloking;

        // The training home side is human only in block training and auto otherwise.
        if(Game_handlr.Ins.MatchType == MatchType.training && MyTeam.MyTeamName == TeamName.HomeTeam) {
            if (Game_handlr.Ins.TrainigKey == TrainLevelKey.BLK_TR) AutoController = false;
            else AutoController = true;
        }

        // The human side gets the block loop. The auto side gets a block choice only outside
        // training and against non-amateur users; otherwise it keeps the single centre block.
        if (!AutoController) {
            StartCoroutine(BlokerController());
        } else if (Game_handlr.Ins.MatchType != MatchType.training && !Game_handlr.Ins.IsAmatureUser) {
            StartCoroutine(Auto_BlokerController());

        }//---------------------------
    }

    // Turn ON IDLE For Bloker
   
    public void BlokerCheckMoveIDL() {
        // Clears the blocker flag and check on every player, then sets them on the current Blokers
        // only.
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            MyTeam.TeamPlayer[i].STOP_CheckEndBlokerMove();
            MyTeam.TeamPlayer[i].IsBloker = false;
        }
        for (int i = 0; i < Blokers.Count; i++) {
            Blokers[i].Start_CheckEndBlokerMove();
            Blokers[i].IsBloker = true;
        }
    }
    //---------------------
    IEnumerator Auto_BlokerController() {
        // Rnd 0 builds a two-player block, 1 a three-player block, and 2 keeps the single block.
        // The choice is applied after one second.
        int Rnd = Random.Range(0, 3);
        yield return new WaitForSeconds(1.0f);
        if (Rnd == 0) {
            MyBlockType = BlockType.TowMode;
            Blokers.Clear();
            // One of two pairs is picked at random, and the left-out candidate runs to the zone
            // centre.
            if(Random.Range(0,2) == 0){
                Blokers.Add(RBloker);
                Blokers.Add(CBloker);

                LBloker.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Center.position, Player_Move.MoveType.Run_Front, true);
            }else{
                Blokers.Add(CBloker);
                Blokers.Add(LBloker);
                RBloker.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Center.position, Player_Move.MoveType.Run_Front, true);
            }
            //----------
            BlokerCheckMoveIDL();
            ArangeCtrl.BloackArange();
        } else if(Rnd == 1){
            // The mode check stops a three-block from being rebuilt if one is already set.
            if (MyBlockType != BlockType.ThereMode) {
                MyBlockType = BlockType.ThereMode;
                Blokers.Clear();
                Blokers.Add(RBloker);
                Blokers.Add(CBloker);
                Blokers.Add(LBloker);
                //----------
                BlokerCheckMoveIDL();
                ArangeCtrl.BloackArange();
            }
        }
}
    //------------------
    IEnumerator BlokerController(){

        int X = Random.Range(0, 100000);
        // Applies the starting single block before the 0.2 second wait.
        BlokerCheckMoveIDL();
        yield return new WaitForSeconds(0.2f);
        // Runs while the team is blocking and stops once ActionState changes.
        while (MyTeam.ActionState == TeamState_Action.Bloking){
            //-----
        if (ButtonHandler.INS.Button2_press_rate > 0) {
                //------
            if (MyBlockType != BlockType.TowMode) {
                MyBlockType = BlockType.TowMode;
                Blokers.Clear();

                    if (Random.Range(0, 2) == 0) {
                        Blokers.Add(RBloker);
                        Blokers.Add(CBloker);
                        LBloker.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Center.position, Player_Move.MoveType.Run_Front, true);//--------not Childe
                    } else {
                        Blokers.Add(CBloker);
                        Blokers.Add(LBloker);
                        RBloker.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Center.position, Player_Move.MoveType.Run_Front, true);//--------not Childe
                    }

                //----------
                BlokerCheckMoveIDL();
                ArangeCtrl.BloackArange();
            }
                //-----------
                ButtonHandler.INS.Button2_press_rate = 0;
            } else if (ButtonHandler.INS.Button3_press_rate > 0) {
                if (MyBlockType != BlockType.ThereMode) {
                    MyBlockType = BlockType.ThereMode;
                    Blokers.Clear();
                    Blokers.Add(RBloker);
                    Blokers.Add(CBloker);
                    Blokers.Add(LBloker);
                    //----------
                    BlokerCheckMoveIDL();
                    ArangeCtrl.BloackArange();
                }
                //-----------
                ButtonHandler.INS.Button3_press_rate = 0;
            }
            // Button 1 makes each blocker that is not busy jump with the "Block" technique.
            if (ButtonHandler.INS.Button1_press_rate > 0) {
                for (int i = 0; i < Blokers.Count; i++) {
                    if (!Blokers[i].Play_data.doing_IsAction()) {
                        Blokers[i].GoState_Block_Jump();
                        Blokers[i].Play_data.doing_technique = Tctrl.GetTechnique("Block");
                    }
                }
                ButtonHandler.INS.Button1_press_rate = 0;
            } else {
                // ------
                Vector3[] Pos = new Vector3[3];
                Pos[0] = ArangeCtrl.MyZone.My_Blk_Place_Ctrl.RightPlce.position;
                Pos[1] = ArangeCtrl.MyZone.My_Blk_Place_Ctrl.CenterPlce.position;
                Pos[2] = ArangeCtrl.MyZone.My_Blk_Place_Ctrl.LeftPlce.position;
                bool IsMove = false;
                #region CrlMove
                TouchStick.StickDir Dir = ButtonHandler.INS.movectrl.sticks[0].GetDigitalDir();
                if (Dir == TouchStick.StickDir.D || Dir == TouchStick.StickDir.DL || Dir == TouchStick.StickDir.DR) {
                    Vector3 PLyrPos = ArangeCtrl.MyZone.My_Blk_Place_Ctrl.transform.position;
                    // The stick slides the block place along z by BlockPossSpeed per frame, within
                    // -5..5, but not while the first blocker is busy.
                    if (PLyrPos.z > -5) {
                        if (!Blokers[0].Play_data.doing_IsAction()) {
                            ArangeCtrl.MyZone.My_Blk_Place_Ctrl.transform.position -= new Vector3(0, 0, Game_handlr.Ins.GamePlayBalanceCtrl.BlockPossSpeed);
                            for (int i = 0; i < Blokers.Count; i++) {
                                Blokers[i].BlokerMoveState(Pos[i], true);
                            }
                            IsMove = true;
                        }
                    }
                } else if (Dir == TouchStick.StickDir.U || Dir == TouchStick.StickDir.UL || Dir == TouchStick.StickDir.UR) {
                    if (ArangeCtrl.MyZone.My_Blk_Place_Ctrl.transform.position.z < 5) {
                        if (!Blokers[0].Play_data.doing_IsAction()) {
                            ArangeCtrl.MyZone.My_Blk_Place_Ctrl.transform.position += new Vector3(0, 0, Game_handlr.Ins.GamePlayBalanceCtrl.BlockPossSpeed);
                            for (int i = 0; i < Blokers.Count; i++) {
                                Blokers[i].BlokerMoveState(Pos[i], false);
                            }
                            IsMove = true;
                        }
                    }
                }
                #endregion
            }
            //----
            yield return null;
        }
    }//-----------------

    #endregion

    #region Playing_Ball

    /// <summary>
    /// Each call is one rotation: WheelCount goes from 6 back to 1.
    /// </summary>
    public void Wheel(){
        WheelCount++;
        if (WheelCount > 6) WheelCount = 1;

        // The copy is needed because assigning in place would overwrite players before they are
        // moved. The result is new[i] = old[i+1] and new[5] = old[0].
        List<Player_Handler> Temp = new List<Player_Handler>();
        Temp.Add(MyTeam.TeamPlayer[1]);
        Temp.Add(MyTeam.TeamPlayer[2]);
        Temp.Add(MyTeam.TeamPlayer[3]);
        Temp.Add(MyTeam.TeamPlayer[4]);
        Temp.Add(MyTeam.TeamPlayer[5]);
        Temp.Add(MyTeam.TeamPlayer[0]);

        MyTeam.TeamPlayer[0] = Temp[0];
        MyTeam.TeamPlayer[1] = Temp[1];
        MyTeam.TeamPlayer[2] = Temp[2];
        MyTeam.TeamPlayer[3] = Temp[3];
        MyTeam.TeamPlayer[4] = Temp[4];
        MyTeam.TeamPlayer[5] = Temp[5];
    }


    /// <summary>
    /// Returns the player for the second touch, aimed at position POS.
    /// </summary>
    public Player_Handler SelectBest_Setter(Vector3 POS){
        Player_Handler ThisSetter;
        List<Player_Handler> LoopThis = new List<Player_Handler>();

        // If the setter took the receive, the libero sets instead.
        if (MyTeam.Setter == ResivePlayer) {
            ThisSetter = MyTeam.Libro;
        } else ThisSetter = MyTeam.Setter;


        // If the chosen setter is more than 4 units from POS, the nearest role holder who did not
        // receive sets instead.
        if (Vector3.Distance(ThisSetter.transform.position, POS) > 4) {
            if (MyTeam.RHiter != ResivePlayer) LoopThis.Add(MyTeam.RHiter);
            if (MyTeam.Lhiter != ResivePlayer) LoopThis.Add(MyTeam.Lhiter);
            if (MyTeam.SHiter != ResivePlayer) LoopThis.Add(MyTeam.SHiter);
            if (MyTeam.OHiter != ResivePlayer) LoopThis.Add(MyTeam.OHiter);
            if (MyTeam.Libro != ResivePlayer) LoopThis.Add(MyTeam.Libro);
            if (MyTeam.Setter != ResivePlayer) LoopThis.Add(MyTeam.Setter);

            
            // Starts from a large value so any real distance beats it. Index stays -1 only if no
            // role holder qualifies.
            float Nearest = 100000000;
            int Index = -1;
            
            for (int i = 0; i < LoopThis.Count; i++) {
                if (Vector3.Distance(LoopThis[i].transform.position, POS)< Nearest) {
                    Nearest = Vector3.Distance(LoopThis[i].transform.position, POS);
					Index = i;

                }
            }



            ThisSetter = LoopThis[Index];
        }

        return ThisSetter;
    }

    /// <summary>
    /// Entry point when the ball hits a player's hands. It acts according to whether this side is
    /// receiving, passing or spiking.
    /// </summary>
    public void BallCollidPlayHand() {
        if (MyTeam.State == TeamState.Attaking) {
            if (MyTeam.ActionState == TeamState_Action.Resiveing) {

                if (MyTeam.ActionState == TeamState_Action.Resiveing) {
                    // Turns off the receiver's hand collider so one contact is handled only once.
                    ResivePlayer.Play_data.Physics_ctrl.DeActiveHand();
                    BallSoundCtrl.INS.Play_Resive();
                //--------
                MyTeam.ActionState = TeamState_Action.Passing;
                Game_handlr.Ins.LastBallSate = BallState.InGame;
                CameraControll.INS.FreeMoving(Hud_handler.INS.Ball_Fall_Pos.position);


                // Sends the receive, which returns whether it lands on this side.
                bool IsSendAble = SendBall_Resive();

                    // In receive training a human result is reported and the side turns auto. In
                    // pass training the side turns human for the pass.
                    if (Game_handlr.Ins.MatchType == MatchType.training) {
						if (Game_handlr.Ins.TrainigKey == TrainLevelKey.RSV_TR) {
                            if (!AutoController) {
								Trainctrl.INS.NewResult(IsSendAble,Game_handlr.Ins.TrainigKey);
                            }
                            AutoController = true;
						} else if (Game_handlr.Ins.TrainigKey == TrainLevelKey.PAS_TR) {
                            AutoController = false;
                        }
                    }

                // Cleared so the pass direction comes only from stick input after the receive.
                LastActiveDir = TouchStick.StickDir.Non;

                // After a good receive, the chosen setter's old role goes to the previous Setter
                // before the swap.
                if (IsSendAble) {
                    SetterPlayer = SelectBest_Setter(Hud_handler.INS.Ball_Fall_Pos.position);
                    //------ set Post
                    Vector3 SetPos = SetterPlayer.transform.position;
                    // For example, if SetterPlayer held Lhiter, the old Setter becomes Lhiter and
                    // SetterPlayer becomes Setter.
                    if (SetterPlayer == MyTeam.Lhiter) MyTeam.Lhiter = MyTeam.Setter;
                    if (SetterPlayer == MyTeam.RHiter) MyTeam.RHiter = MyTeam.Setter;
                    if (SetterPlayer == MyTeam.SHiter) MyTeam.SHiter = MyTeam.Setter;
                    if (SetterPlayer == MyTeam.OHiter) MyTeam.OHiter = MyTeam.Setter;
                    if (SetterPlayer == MyTeam.Libro) MyTeam.Libro = MyTeam.Setter;

                    MyTeam.Setter = SetterPlayer;

                    // Flight time left on the receive. More than 1.3 s passes true to the pass
                    // state.
                    float RemainingTime = Ball.Ins.ReturnTime(Ball.Ins.LastBallWay.alpha, Ball.Ins.LastBallWay.v0, Ball.Ins.LastBallWay.StartPos.y, Ball.Ins.LastBallWay.fallpos.y);
                    SetterPlayer.GoSatate_PassBall((RemainingTime > 1.3f) ? true : false);
                }
                else{//******** not Sendable

                    // A receive that cannot be sent gives the ball to the opponent and this side
                    // defends.
                    OppTeam.RemainingDast = 3;

                    ChengPlayFolowToMyDefender();
                }
            } else {

                    #region report
                    if (Game_handlr.Ins.ActiveReporter){
                        List<Situation> MySituation = new List<Situation>();
                        MySituation.Add(Situation.Bad_RSV);
                        Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, true);

                    }
                    #endregion
                    OppTeam.RemainingDast = 3;
                    ChengPlayFolowToMyDefender();
                }
                //---------------
            } else if (MyTeam.ActionState == TeamState_Action.Passing) {
                // The second contact is the pass.
                BallSoundCtrl.INS.Play_Pass();
                //----- Chenge Ball Way
                Ball.Ins.MyRig.isKinematic = true;
                SetterPlayer.Play_data.Physics_ctrl.DeActiveHand();
                //----
                Ball.Ins.transform.eulerAngles = new Vector3(270,0,0);
                Game_handlr.Ins.LastBallSate = BallState.InGame;
                //--------
                bool IsSendAble = SendBall_Pass();

                // Chenge For Trainig
                if (Game_handlr.Ins.MatchType == MatchType.training) {
					// In spike training the side turns human for the spike.
					if (Game_handlr.Ins.TrainigKey == TrainLevelKey.SPK_TR) {
                        AutoController = false;
                    }
                }

                //------------------
                bool GetActiveSpack = TargetHiter.GoSatate_SpackBall();

                // Trigrk Next
                if (Game_handlr.Ins.MatchType == MatchType.training) {
					// Pass training counts a success only if the pass could be sent and the spike
					// started. The side then turns auto again.
					if (Game_handlr.Ins.TrainigKey == TrainLevelKey.PAS_TR) {
                        if (IsSendAble && GetActiveSpack != false) {
                            Trainctrl.INS.NewResult(true,Game_handlr.Ins.TrainigKey);
                        } else {
                            Trainctrl.INS.NewResult(false,Game_handlr.Ins.TrainigKey);
                        }
                        AutoController = true;
                        //---
                        if (this == Game_handlr.Ins.PlayerTeam) {
                            Hud_handler.INS.Show_PgBar(transform, MyTeam.MyCourt);
                        }
                    }
                }

                // A pass that leads to a spike moves the team to Spaking and reports the pass by
                // the target's role.
                if (IsSendAble) {
                    // Go To Spack Mode
                    if (GetActiveSpack) {
                        //-----------
                        MyTeam.ActionState = TeamState_Action.Spaking;
                        CameraControll.INS.FreeMoving(Hud_handler.INS.Ball_Fall_Pos.position);
                        Game_handlr.Ins.LastTouthBallTeam = MyTeam.MyTeamName;
                        // Hide Target Hiter
                        Hud_handler.INS.Hide_Target_Hiter();
                        #region Report
                        //--------
                        if (TargetHiter == MyTeam.RHiter || TargetHiter == MyTeam.Lhiter) {
                            if (Game_handlr.Ins.ActiveReporter) {
                                List<Situation> MySituation = new List<Situation>();
                                MySituation.Add(Situation.Pass);
                                MySituation.Add(Situation.Side_Pass);
                                Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
                            }
                        } else if (TargetHiter == MyTeam.OHiter) {
                            if (Game_handlr.Ins.ActiveReporter) {
                                List<Situation> MySituation = new List<Situation>();
                                MySituation.Add(Situation.Payp_Pass);
                                MySituation.Add(Situation.Pass);
                                Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
                            }
                        } else if (TargetHiter == MyTeam.SHiter) {
                            if (Game_handlr.Ins.ActiveReporter) {
                                List<Situation> MySituation = new List<Situation>();
                                MySituation.Add(Situation.Speed_pass);
                                MySituation.Add(Situation.Pass);
                                Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
                            }
                        }
                        #endregion
                        //-----------
                    } else if (OppTeam.ArangeCtrl.InMyCourt(Ball.Ins.LastBallWay.fallpos)) {
                        OppTeam.RemainingDast = 3;
                        // Go To passing mode for MyTeam;For Get Ball
                        ChengPlayFolowToMyDefender();
                    }

                } else {
                    // ***** not Sendable
                    #region report
                    if (Game_handlr.Ins.ActiveReporter){
                        // A pass that cannot be sent is reported as a failure, and the opponent
                        // takes over.
                        List<Situation> MySituation = new List<Situation>();
                        MySituation.Add(Situation.fail);
                        Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
                    }
                    #endregion
                    OppTeam.RemainingDast = 3;
                    Hud_handler.INS.Hide_Target_Hiter();
                    ChengPlayFolowToMyDefender();
                }
            } else if (MyTeam.ActionState == TeamState_Action.Spaking) {
                // The third contact is the spike.
                BallSoundCtrl.INS.Play_Spack();
                Ball.Ins.MyRig.isKinematic = true;
                TargetHiter.Play_data.Physics_ctrl.DeActiveHand();
                //-------
                Ball.Ins.transform.eulerAngles = new Vector3(0,ArangeCtrl.MyZone.forward,0);
                Game_handlr.Ins.LastTouthBallTeam = MyTeam.MyTeamName;
                //---------
                SendBall_Spack();
                ButtonHandler.INS.Restart();
                // After spiking, this side is marked as defending.
                MyTeam.State = TeamState.Defencing;
                Game_handlr.Ins.LastBallSate = BallState.InGame;
                CameraControll.INS.FreeMoving(Hud_handler.INS.Ball_Fall_Pos.position);

                // Roles go back to the point snapshot once the spike is sent.
                Rest_Point_Post();//-----
            }
        }
    }
    //*********
    public void SyncBloackWithPass(Vector3 pos) {
        // For non-amateur users the block place jumps to the given z plus up to 3 units of random
        // shift, and the blockers rearrange.
        if (!Game_handlr.Ins.IsAmatureUser) {
            ArangeCtrl.MyZone.My_Blk_Place_Ctrl.transform.position = new Vector3(ArangeCtrl.MyZone.My_Blk_Place_Ctrl.transform.position.x,0, pos.z+Random.Range(-3f,3f));
            ArangeCtrl.BloackArange();
        }
        if (AutoController && Game_handlr.Ins.MatchType != MatchType.training) {
            for (int i = 0; i < Blokers.Count; i++) {
                // Outside training, each auto blocker jumps 0.7 s before the flight time, give or
                // take 0.5 s. For example, a flight time of 1.5 gives a delay of 0.3 to 1.3 s
                // through Invoke of "RunAction".
                float DelayTimeForBlok = Ball.Ins.LastBallWay.time - 0.7f;
                DelayTimeForBlok = DelayTimeForBlok + Random.Range(-0.5f, 0.5f);
                Technique T = Tctrl.GetTechnique("Block");
                Blokers[i].Play_data.next_technique = T;
                Blokers[i].Invoke("RunAction", DelayTimeForBlok);
            }
        }
    }
    #region CahhengPlay
    /// <summary>
    /// Hands play over: this side defends and, when due, the opponent attacks.
    /// </summary>
    public void ChengPlayFolowToMyDefender(){
        for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
            MyTeam.TeamPlayer[i].moveCtrl.BreakMove();
        }
        // Both sides' coroutines stop, which ends any receive, pass or block loop still running.
        StopAllCoroutines();
        OppTeam.StopAllCoroutines();

        Rest_Point_Post();//----rest point

        // Defence here is open play, so the fixed RHiter, SHiter and Lhiter trio are the blockers.
        Start_DefenceAction(false);
        // The opponent's attack starts only when its RemainingDast is above 2, and its blockers
        // are cleared first.
        if (OppTeam.RemainingDast > 2) {
            OppTeam.Blokers.Clear();// remove blokers after 2 touch from oppTeam
            if (OppTeam.gameObject.activeInHierarchy)
                OppTeam.Start_AtackAction(false);
        }
    }
    #endregion
    //------------
    public void SendBall_Spack() {
           
            Game_handlr.Ins.lastacton = TeamState_Action.Spaking;
            if (Game_handlr.Ins.ActiveReporter) {
                List<Situation> MySituation = new List<Situation>();
                MySituation.Add(Situation.SPK);
                Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
            }
            // Get Speed From Input
            float ButtonSpeed = 0;
            FastSpack = false;
            if (!AutoController) {
                // Button 1 gives a fast spike and button 2 a slow one, each with its own press
                // rate.
                if (ButtonHandler.INS.Button1_press_rate > 0) {
                    ButtonSpeed = ButtonHandler.INS.Button1_press_rate;
                    FastSpack = true;
                } else if (ButtonHandler.INS.Button2_press_rate > 0) {
                    ButtonSpeed = ButtonHandler.INS.Button2_press_rate;
                    FastSpack = false;
                }
            } else {
                // The auto side uses a rate from 40 to 69 and a 50/50 fast choice, but never fast
                // against an amateur user.
                ButtonSpeed = Random.Range(40, 70);

                if (Random.Range(0, 2) == 0) FastSpack = true;
                else FastSpack = false;

				if(Game_handlr.Ins.IsAmatureUser){
					FastSpack = false;
				}
            }

            // Training always spikes fast, unless the ball-position check below overrides it.
            if (Game_handlr.Ins.MatchType == MatchType.training) {
                FastSpack = true;
            }

            // Disabel Wave If Ball Far From Line, Disable JUmp if Ball on Tore
            Vector3 BallPos = Ball.Ins.transform.position;
             // A ball more than 3.5 from the centre line on x cannot be spiked fast.
             if(Mathf.Abs( BallPos.x )>3.5f){
                FastSpack = false;
            }



            //--------------------
            RemainingDast = 0;
            OppTeam.RemainingDast = 3;
            Hud_handler.INS.Hide_Target_Hiter();
            Hud_handler.INS.Hide_PgBar();
            Hud_handler.INS.Hide_SelectPlayer();
            // Stops the hitter's automatic turning before syncing its rotation.
            TargetHiter.Play_data.Current_Rotation_Mode = Player_Rotition_mode.none;
            TargetHiter.RotationSyncAttime();//---
            //--------
            TouchStick.StickDir MyDir = TouchStick.StickDir.Non;
            // The spike direction is random for the auto side and the last stick direction for a
            // human.
            if (AutoController) {
                MyDir = AutoControllerStikDir(TeamState_Action.Spaking);
            } else {
                MyDir = LastActiveDir;
            }
            //---------------------
            Vector3 TargetPos = Vector3.zero;
            Vector3 SafPlace = Vector3.zero;
            //---------
            if (MyDir == TouchStick.StickDir.R) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[7].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[7].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.UR) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[6].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[6].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.DR) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[8].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[8].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.D) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[5].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[5].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.U) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[3].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[3].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.UL) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[0].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[0].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.L) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[1].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[1].GetChild(0).position;
            } else if (MyDir == TouchStick.StickDir.DL) {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[2].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[2].GetChild(0).position;
            } else {
                TargetPos = OppTeam.ArangeCtrl.MyZone.FS[4].position;
                SafPlace = OppTeam.ArangeCtrl.MyZone.FS[4].GetChild(0).position;
            }
            //---------
            if (ButtonSpeed > 5) {

                TargetHiter.Dic_Action_Stamina();
                if(Game_handlr.Ins.MatchType != MatchType.training) Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-SPK|";

                // Button speed above 50 moves the aim from the target toward the safe spot, at a
                // fraction of (speed-50)/50. For example, speed 60 gives 0.2, and any speed of 50
                // or below aims at the target itself.
                float TempV = 50;
                float SpackSpeed = 100 - TempV;
                float MSpeed = Mathf.Clamp(ButtonSpeed - TempV, 0, 100);
                // Get Gravity For Spack
                float Gravi = Game_handlr.Ins.GamePlayBalanceCtrl.Spack.GetGravity(TargetHiter.Play_data.data.spack,TargetHiter.Play_data.PlayStamina);
                float Alpha = Game_handlr.Ins.GamePlayBalanceCtrl.Spack.GetAngle(TargetHiter.Play_data.data.spack,TargetHiter.Play_data.PlayStamina);

                float GraviRAD = Game_handlr.Ins.GamePlayBalanceCtrl.SpackRad.GetGravity(TargetHiter.Play_data.data.spack,TargetHiter.Play_data.PlayStamina);
                float AlphaRAD = Game_handlr.Ins.GamePlayBalanceCtrl.SpackRad.GetAngle(TargetHiter.Play_data.data.spack,TargetHiter.Play_data.PlayStamina);

                Ball.BallWay V0  = new Ball.BallWay();
                if(FastSpack){
                    // Up to 2 units of random x offset are added to the target before blending
                    // toward the safe spot.
                    V0 = Ball.Ins.SendToPos(Vector3.Lerp(TargetPos + new Vector3(Random.Range(-2f, 2f), 0, 0), SafPlace, MSpeed * 100 / SpackSpeed / 100), Alpha, Gravi);
                }else{
                    V0 = Ball.Ins.SendToPos(Vector3.Lerp(TargetPos + new Vector3(Random.Range(-2f, 2f), 0, 0), SafPlace, MSpeed * 100 / SpackSpeed / 100), AlphaRAD, GraviRAD);
                }

                // if Player Baz Kone
                if(Game_handlr.Ins.MatchType != MatchType.training)
                ChengPlayFolowToMyDefender();

                // One second later the spiker steps back into position through BackWardSpaker.
                Invoke("BackWardSpaker", 1f);
            } else {
                // No spike: the ball goes back to physics and an "NOSPK" tag is logged outside
                // training.
                Ball.Ins.MyRig.isKinematic = false;

                if(Game_handlr.Ins.MatchType != MatchType.training) Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-NOSPK|";
            }
        }
    //---------------------
    private void BackWardSpaker() {
        if (MyTeam.State == TeamState.Defencing) {
            if (TargetHiter == MyTeam.RHiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Send_Srv_Pos[1].position, Player_Move.MoveType.Run_Front, true);
            } else if (TargetHiter == MyTeam.SHiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Send_Srv_Pos[2].position, Player_Move.MoveType.Run_Front, true);
            } else if (TargetHiter == MyTeam.Lhiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Send_Srv_Pos[3].position, Player_Move.MoveType.Run_Front, true);
            } else if (TargetHiter == MyTeam.OHiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Send_Srv_Pos[4].position, Player_Move.MoveType.Run_Front, true);
            }
        } else {
            if (TargetHiter == MyTeam.RHiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Attack[1].position, Player_Move.MoveType.Run_Front, true);
            } else if (TargetHiter == MyTeam.SHiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Attack[2].position, Player_Move.MoveType.Run_Front, true);
            } else if (TargetHiter == MyTeam.Lhiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Attack[3].position, Player_Move.MoveType.Run_Front, true);
            } else if (TargetHiter == MyTeam.OHiter) {
                TargetHiter.moveCtrl.MoveIfNotAction(ArangeCtrl.MyZone.Attack[4].position, Player_Move.MoveType.Run_Front, true);
            }

        }
    }
    //-------------------
    private Player_Handler GetPassTargetWithAxis(TouchStick.StickDir MyDir) {
        Player_Handler returnValu = new Player_Handler();
        if (MyTeam.MyCourt == PlayCourt.CourtA) {
            if (MyDir == TouchStick.StickDir.U || MyDir == TouchStick.StickDir.UR || MyDir == TouchStick.StickDir.UL) {
                returnValu = MyTeam.Lhiter;
            } else if (MyDir == TouchStick.StickDir.D || MyDir == TouchStick.StickDir.DR || MyDir == TouchStick.StickDir.DL) {
                returnValu = MyTeam.RHiter;
            } else if (MyDir == TouchStick.StickDir.L) {
                returnValu = MyTeam.OHiter;
            } else if (MyDir == TouchStick.StickDir.R) {
                returnValu = MyTeam.SHiter;
            } else returnValu = MyTeam.Lhiter;

        } else {
            if (MyDir == TouchStick.StickDir.U || MyDir == TouchStick.StickDir.UR || MyDir == TouchStick.StickDir.UL) {
                returnValu = MyTeam.RHiter;
            } else if (MyDir == TouchStick.StickDir.D || MyDir == TouchStick.StickDir.DR || MyDir == TouchStick.StickDir.DL) {
                returnValu = MyTeam.Lhiter;
            } else if (MyDir == TouchStick.StickDir.L) {
                returnValu = MyTeam.SHiter;
            } else if (MyDir == TouchStick.StickDir.R) {
                returnValu = MyTeam.OHiter;
            } else returnValu = MyTeam.Lhiter;
        }

        return returnValu;
    }
    /// <summary>
    /// True when the target hitter is within 3 units of its role's attack slot. Any other role
    /// leaves the slot at the origin.
    /// </summary>
    public bool TargetInPOS() {
        Vector3 TargetPos = Vector3.zero;
        if (TargetHiter == MyTeam.Lhiter) {
            TargetPos = ArangeCtrl.MyZone.Attack[3].position;
        } else if (TargetHiter == MyTeam.RHiter) {
            TargetPos = ArangeCtrl.MyZone.Attack[1].position;
        } else if (TargetHiter == MyTeam.OHiter) {
            TargetPos = ArangeCtrl.MyZone.Attack[5].position;
        } else if (TargetHiter == MyTeam.SHiter) {
            TargetPos = ArangeCtrl.MyZone.Attack[2].position;
        }

        if (Vector3.Distance(TargetHiter.transform.position, TargetPos) < 3) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the pass and returns whether a launch happened.
    /// </summary>
    public bool SendBall_Pass() {
        Game_handlr.Ins.lastacton = TeamState_Action.Passing;
        if (Game_handlr.Ins.ActiveReporter) {
            List<Situation> MySituation = new List<Situation>();
            MySituation.Add(Situation.Pass);
            Game_handlr.Ins.RepCtrl.SpickAboutSituation(MySituation, false);
        }

        //--------------------
        RemainingDast = 1;
        SetterPlayer.Play_data.Current_Rotation_Mode = Player_Rotition_mode.none;
        SetterPlayer.RotationSyncAttime();//---

        //-------------
        bool IsSendAble = false;

        //-------------
        TouchStick.StickDir MyDir = TouchStick.StickDir.Non;
        if (AutoController){
            MyDir = AutoControllerStikDir(TeamState_Action.Passing);
        } else {
            MyDir = LastActiveDir;
        }

        // A human pass uses button 1's press rate. An auto pass uses a rate from 50 to 99.
        float ButtonSpeed = ButtonHandler.INS.Button1_press_rate;
        if (AutoController) ButtonSpeed = Random.Range(50, 100);
        //---------------------
        Ball.Ins.MyRig.isKinematic = true;
        // Sendin Ball For Pay
        Ball.BallWay V0 = new Ball.BallWay();
        // Get Target Pos
        Vector3 TargetPos = ArangeCtrl.MyZone.FP.position ;//--
        //----Create Gravity
        float SrtAlp = 30;
        // -1 marks a search result that has not been found yet.
        float EndAlp = -1;
        float MaxAlp = -1;
        float StartAlp =  0.5f;
        float EndMaxAlp =2;
        //-----------

        float ExtraPass = Mathf.Clamp(SetterPlayer.Play_data.data.pass - 50 , 0f ,50f)/50f;
        Vector3 ExPosInPass = new Vector3(1-ExtraPass,0,0);
        if(MyTeam.MyCourt == PlayCourt.CourtB) ExPosInPass *= -1;

        TargetHiter = GetPassTargetWithAxis(MyDir);
        if (TargetHiter == MyTeam.Lhiter) {
            TargetPos = ArangeCtrl.MyZone.LP.position - ExPosInPass;
            StartAlp = 0.5f;
            EndMaxAlp = 2;
        } else if (TargetHiter == MyTeam.RHiter) {
            TargetPos = ArangeCtrl.MyZone.RP.position - ExPosInPass;
            StartAlp = 0.5f;
            EndMaxAlp = 2;
        } else if (TargetHiter == MyTeam.OHiter) {
            // The OHiter target needs a flight time of at least 0.9 s before an angle counts,
            // instead of 0.5 s.
            TargetPos = ArangeCtrl.MyZone.BP.position ;
            StartAlp = 0.9f;
            EndMaxAlp = 2;
        } else if (TargetHiter == MyTeam.SHiter) {
            TargetPos = ArangeCtrl.MyZone.FP.position ;
            StartAlp = 0.5f;
            EndMaxAlp = 2;
        }

        // Ground distance from setter to target, at the setter's own height.
        float Temp = Vector3.Distance(SetterPlayer.transform.position,new Vector3(TargetPos.x, SetterPlayer.transform.position.y, TargetPos.z));
        // Gravity is -5 minus half the distance, capped at -10. For example, a distance of 6 gives
        // -8.
        float Gravity = -5 - Mathf.Clamp(Temp / 2, 0, 5);
        // Get Alpha
        for (; SrtAlp < 90; SrtAlp++){
            V0 = Ball.Ins.SendToPosNoVellocirt(TargetPos, SrtAlp , Gravity);
            if (EndAlp == -1){
                if (Vector3.Distance(V0.fallpos, TargetPos) < 0.3f && V0.time >= StartAlp) {
                    EndAlp = SrtAlp;
                }
            } else {
                if (Vector3.Distance(V0.fallpos, TargetPos) < 0.3f && V0.time >= EndMaxAlp) {
                    MaxAlp = SrtAlp;
                    break;
                }
            }
        }
        //----------------------------
        if (ButtonSpeed > 0) {

            SetterPlayer.Dic_Action_Stamina();
            if(Game_handlr.Ins.MatchType != MatchType.training) Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-PASS|";
            // Fix Alpha
            float Alpha = ((MaxAlp - EndAlp) * ButtonSpeed) / 100;
            //--------------------
            if (TargetInPOS()) {
                V0 = Ball.Ins.SendToPos(TargetPos, EndAlp + Alpha, Gravity);
            } else {
                Tctrl.transform.rotation = TargetHiter.transform.rotation;
                Tctrl.transform.position = TargetHiter.transform.position;
                V0 = Ball.Ins.SendToPos(Tctrl.GetTechnique("Spk_Up").ActionPoint.position, SrtAlp, Gravity);
            }
            //-------------
            IsSendAble = true;
        } else {
            // No launch: only the "NoPASS" tag is logged outside training.
            if(Game_handlr.Ins.MatchType != MatchType.training) Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-NoPASS|";
        }
        return IsSendAble;
    }
    //***********************
    public TouchStick.StickDir AutoControllerStikDir(TeamState_Action T) {
        TouchStick.StickDir MyDir = TouchStick.StickDir.Non;
        if (T == TeamState_Action.Resiveing) {
            Vector3 ResPlaPos = ResivePlayer.transform.position;
            // For a receive, the receiver's z picks the row (z ≥ 2 gives the D family, z ≤ -2 the
            // U family, otherwise sideways) and |x| picks the column. For example, x=-4.5 and z=3
            // give D.
            ResPlaPos.x = Mathf.Abs(ResPlaPos.x);
            if (ResPlaPos.z >= 2) {
                if (ResPlaPos.x <= 3) {
                    MyDir = TouchStick.StickDir.DL;
                } else if (ResPlaPos.x <= 6) {
                    MyDir = TouchStick.StickDir.D;
                } else {
                    MyDir = TouchStick.StickDir.DR;
                }
            } else if (ResPlaPos.z <= -2) {
                if (ResPlaPos.x <= 3) {
                    MyDir = TouchStick.StickDir.UL;
                } else if (ResPlaPos.x <= 6) {
                    MyDir = TouchStick.StickDir.U;
                } else {
                    MyDir = TouchStick.StickDir.UR;
                }
            } else {
                if (ResPlaPos.x <= 3) {
                    MyDir = TouchStick.StickDir.L;
                } else if (ResPlaPos.x <= 6) {
                    MyDir = TouchStick.StickDir.Non;
                } else {
                    MyDir = TouchStick.StickDir.R;
                }
            }

            // Revers Direct
            if (MyTeam.MyCourt == PlayCourt.CourtB) {
                // On court B the left and right variants are mirrored.
                if (MyDir == TouchStick.StickDir.DL) MyDir = TouchStick.StickDir.DR;
                else if (MyDir == TouchStick.StickDir.L) MyDir = TouchStick.StickDir.R;
                else if (MyDir == TouchStick.StickDir.UL) MyDir = TouchStick.StickDir.UR;
                else if (MyDir == TouchStick.StickDir.DR) MyDir = TouchStick.StickDir.DL;
                else if (MyDir == TouchStick.StickDir.R) MyDir = TouchStick.StickDir.L;
                else if (MyDir == TouchStick.StickDir.UR) MyDir = TouchStick.StickDir.UL;
            }

        } else if (T == TeamState_Action.Spaking) {

            // For a spike, UR, DR and R are always allowed. Outside training, U and L are added
            // when the ball's |x| is below 2.5, and UL, D and DL below 1.5.
            List<TouchStick.StickDir> AxisPass = new List<TouchStick.StickDir>();

            AxisPass.Add(TouchStick.StickDir.UR);
            AxisPass.Add(TouchStick.StickDir.DR);
            AxisPass.Add(TouchStick.StickDir.R);

            // --------
            if (Game_handlr.Ins.MatchType != MatchType.training) {
                if (Mathf.Abs(Ball.Ins.transform.position.x) < 2.5f) {
                    AxisPass.Add(TouchStick.StickDir.U);
                }
                // -------
                if (Mathf.Abs(Ball.Ins.transform.position.x) < 2.5f) {
                    AxisPass.Add(TouchStick.StickDir.L);
                }

                //-----
                if (Mathf.Abs(Ball.Ins.transform.position.x) < 1.5f) {
                    AxisPass.Add(TouchStick.StickDir.UL);
                }
                if (Mathf.Abs(Ball.Ins.transform.position.x) < 1.5f) {
                    AxisPass.Add(TouchStick.StickDir.D);
                }
                if (Mathf.Abs(Ball.Ins.transform.position.x) < 1.5f) {
                    AxisPass.Add(TouchStick.StickDir.DL);
                }
            }
            //----- 
            MyDir = AxisPass[Random.Range(0, AxisPass.Count)];
        } else {
            //----- Wave Sirvice
            List<TouchStick.StickDir> AxisPass = new List<TouchStick.StickDir>();

            // Any other action picks a pass direction whose hitter did not receive, plus Non. With
            // the court mapping used in GetPassTargetWithAxis, Non goes to Lhiter.
            if (MyTeam.MyCourt == PlayCourt.CourtA) {
                if (MyTeam.OHiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.L);
                if (MyTeam.SHiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.R);
                if (MyTeam.Lhiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.U);
                if (MyTeam.RHiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.D);
                AxisPass.Add(TouchStick.StickDir.Non);
            } else {
                if (MyTeam.SHiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.L);
                if (MyTeam.OHiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.R);
                if (MyTeam.RHiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.U);
                if (MyTeam.Lhiter != ResivePlayer)
                    AxisPass.Add(TouchStick.StickDir.D);
                AxisPass.Add(TouchStick.StickDir.Non);
            }

            MyDir = AxisPass[Random.Range(0, AxisPass.Count)];
        }

        return MyDir;
    }
    //----------
    public Vector3 GetResiveTarget(TouchStick.StickDir dir , float Power){
        // Builds the receive offset from the player: Power along the stick axis and 3 sideways for
        // diagonals. Non returns the (1000,1000,1000) sentinel.
        Vector3 TargetPos = new Vector3(1000, 1000, 1000);
        //---- Chek Wave Or Jump
        // Wavr Or Jump Set In BallColider
        //------------------
        if (dir == TouchStick.StickDir.U) {
            TargetPos = new Vector3(0, 0, Power);
        } else if (dir == TouchStick.StickDir.UR) {
            TargetPos = new Vector3(3, 0, Power);
        } else if (dir == TouchStick.StickDir.UL) {
            TargetPos = new Vector3(-3, 0, Power);
        } else if (dir == TouchStick.StickDir.D) {
            TargetPos = new Vector3(0, 0, -Power);
        } else if (dir == TouchStick.StickDir.DR) {
            TargetPos = new Vector3(3, 0, -Power);
        } else if (dir == TouchStick.StickDir.DL) {
            TargetPos = new Vector3(-3, 0, -Power);
        } else if (dir == TouchStick.StickDir.R) {
            TargetPos = new Vector3(Power, 0, 0);
        } else if (dir == TouchStick.StickDir.L) {
            TargetPos = new Vector3(-Power, 0, 0);
        } else if (dir == TouchStick.StickDir.Non) {
            TargetPos = new Vector3(1000, 1000, 1000);
        }
        return TargetPos;
    }
    /// <summary>
    /// Nine directions, with extra Non entries added by rating and the thresholds adding up. A
    /// rating of 95 gives 11 Non out of 19, 75 gives 4 out of 12, and 60 or below gives 1 out of 9.
    /// </summary>
    public TouchStick.StickDir RandomeDirForResive(int rate){
        List<TouchStick.StickDir> Dirs = new List<TouchStick.StickDir>();

        Dirs.Add(TouchStick.StickDir.Non);
        Dirs.Add(TouchStick.StickDir.U);
        Dirs.Add(TouchStick.StickDir.UL);
        Dirs.Add(TouchStick.StickDir.UR);
        Dirs.Add(TouchStick.StickDir.L);
        Dirs.Add(TouchStick.StickDir.R);
        Dirs.Add(TouchStick.StickDir.D);
        Dirs.Add(TouchStick.StickDir.DL);
        Dirs.Add(TouchStick.StickDir.DR);

        if (rate > 90) {

            Dirs.Add(TouchStick.StickDir.Non);
            Dirs.Add(TouchStick.StickDir.Non);
            Dirs.Add(TouchStick.StickDir.Non);
            Dirs.Add(TouchStick.StickDir.Non);
        }
        if(rate > 80){
            Dirs.Add(TouchStick.StickDir.Non);
            Dirs.Add(TouchStick.StickDir.Non);
            Dirs.Add(TouchStick.StickDir.Non);
        }
        if (rate > 70) {

            Dirs.Add(TouchStick.StickDir.Non);
            Dirs.Add(TouchStick.StickDir.Non);
        }
        if(rate >60){
            Dirs.Add(TouchStick.StickDir.Non);
        }

        return Dirs[Random.Range(0, Dirs.Count)];
    }
    //************ Send Ball
    public bool SendBall_Resive() {
          
		// The animator gets the ball's speed as RSVPOWER, with a speed of exactly 16 passed as
		// 16.1.
		ResivePlayer.Anim.anim.SetFloat("RSVPOWER",(Ball.Ins.MyRig.velocity.magnitude==16)?(16.1f):Ball.Ins.MyRig.velocity.magnitude);
            //--------
            RemainingDast = 2;
            OppTeam.RemainingDast = 2;
            ResivePlayer.Play_data.Current_Rotation_Mode = Player_Rotition_mode.none;
            ResivePlayer.RotationSyncAttime();//---
            //-------------
            bool IsSendAble = false;

            //-------------
            TouchStick.StickDir MyDir = TouchStick.StickDir.Non;
            if (AutoController) {
                MyDir = AutoControllerStikDir(TeamState_Action.Resiveing);
            } else {
                MyDir = LastActiveDir;
            }

            // A human receive uses button 1's press rate. An auto receive uses a rate from 50 to
            // 99.
            float ButtonSpeed = ButtonHandler.INS.Button1_press_rate;
            if (AutoController) ButtonSpeed = Random.Range(50, 100);
            //---------------------
            if (ButtonSpeed>5) {
                ResivePlayer.Dic_Action_Stamina();
                if(Game_handlr.Ins.MatchType != MatchType.training) Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-RSV|";

                Ball.Ins.MyRig.isKinematic = true;
                Game_handlr.Ins.LastTouthBallTeam = MyTeam.MyTeamName;

                #region calcBoadPower

                float ABoard = 0;
				// Receive distance is ButtonSpeed * (base_resive_board - Fi)/100, and Fi grows
				// with the receive rating. BoadPouwer holds the launch angle returned by the
				// Resive curve.
				float Fi = GetAbitEffect_Fi(ResivePlayer.Play_data.data.resive,Game_handlr.Ins.GamePlayBalanceCtrl.resive_board_effect,ResivePlayer.Play_data.PlayStamina);


                float BoadPouwer = Game_handlr.Ins.GamePlayBalanceCtrl.Resive.GetAngle(ResivePlayer.Play_data.data.resive,ResivePlayer.Play_data.PlayStamina);
                float Gravity = Game_handlr.Ins.GamePlayBalanceCtrl.Resive.GetGravity(ResivePlayer.Play_data.data.resive,ResivePlayer.Play_data.PlayStamina);
               
				ABoard = ButtonSpeed * (Game_handlr.Ins.GamePlayBalanceCtrl.base_resive_board-Fi)/100;
					
                Vector3 TargetPos = GetResiveTarget(MyDir, ABoard);

                // A neutral direction is replaced by a random one based on the receive rating. It
                // can come back Non again.
                if ( MyDir == TouchStick.StickDir.Non) {
                    // Random For Direct
                    MyDir = RandomeDirForResive(ResivePlayer.Play_data.data.resive);
                    TargetPos = GetResiveTarget(MyDir, ABoard);
                }
                #endregion

                if (ButtonSpeed > 5) {
                    Game_handlr.Ins.LastTouthBallTeam = MyTeam.MyTeamName;
                } else{
                    //--- not Moter
                    Ball.Ins.MyRig.isKinematic = false;
                }

                // Srnd Ball
                if (MyDir != TouchStick.StickDir.Non) {
                    // The offset is added to the receiver's position to give the landing point.
                    Vector3 CHekPostResvie = ResivePlayer.transform.position + TargetPos;

                    if(TrueResive > 0) SuporterController.INS.Support_Jav();
                    TrueResive++;
                    
                    // Keeps the landing x out of the band -1.5..1.5, pushing it to 1.5 on court B
                    // and -1.5 on court A. For example, x=0.8 on court A becomes -1.5.
                    if (MyTeam.MyCourt == PlayCourt.CourtB &&  ( CHekPostResvie .x < 1.5f &&  CHekPostResvie.x > -1.5f)){
                        CHekPostResvie.x = 1.5f;
                    } else if (MyTeam.MyCourt == PlayCourt.CourtA && (CHekPostResvie .x > -1.5f &&  CHekPostResvie.x <1.5f)){
                        CHekPostResvie.x = -1.5f;
                    }


                    Ball.BallWay Temp = Ball.Ins.SendToPos(CHekPostResvie, BoadPouwer, Gravity);

                    //--------------
                    if (ArangeCtrl.InMySide(Temp.fallpos)) {
                        IsSendAble = true;
                    }
                } else {
                    //*********************** Kinematic Morneh ta vasat resive shode
                    Ball.Ins.transform.eulerAngles = new Vector3(270, 0, 0);
                    Ball.Ins.AddVelocity(Mathf.Clamp(ABoard, 7, 9), Gravity);
                    Ball.BallWay Temp = Ball.Ins.LastBallWay;
                    //--------------
                    if (ArangeCtrl.InMySide(Temp.fallpos)) {
                        IsSendAble = true;
                    }

                    if(TrueResive > 0) SuporterController.INS.Support_Jav();
                    TrueResive++;
                }
            }//---not Moter
            else {
                if(Game_handlr.Ins.MatchType != MatchType.training) Game_handlr.Ins.MatchSTRING += ((!AutoController)?("M"):("O"))+"-NORSV|";
            }
            //----------------
            return IsSendAble;
        }
        #endregion

        //***************** Send Som One Libro
        public void CheckLibroOut(){
            // If the player at index 3 has post L, his data swaps with the substitute's and the
            // swap is shown.
            player Temp = new player();
            if (MyTeam.TeamPlayer[3].Play_data.data.post == PlayerPost.L) {
                Temp.Clone(MyTeam.TeamPlayer[3].Play_data.data);
                MyTeam.TeamPlayer[3].Initilize(MyTeam.OutPlayer);
                MyTeam.OutPlayer.Clone(Temp);

                //-------
                ButtonHandler.INS.ScoreBoard.ShowSub(MyTeam.TeamPlayer[3].Play_data.data.en_nikname, Temp.en_nikname, true);
            }

            // On the other side, a substitute with post L is swapped with the opponent's player at
            // index 0.
            if (OppTeam.MyTeam.OutPlayer.post == PlayerPost.L) {
                Temp = new player();
                Temp.Clone(OppTeam.MyTeam.TeamPlayer[0].Play_data.data);
                OppTeam.MyTeam.TeamPlayer[0].Initilize(OppTeam.MyTeam.OutPlayer);
                OppTeam.MyTeam.OutPlayer.Clone(Temp);
                //-------
                ButtonHandler.INS.ScoreBoard.ShowSub(OppTeam.MyTeam.TeamPlayer[0].Play_data.data.en_nikname, Temp.en_nikname, true);
            }
        }
    //*************************** play emosion

    public void GoHappy(){
        // Plays the celebration on every player only while this side is active.
        if (gameObject.activeInHierarchy) {
            for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
                MyTeam.TeamPlayer[i].GoState_Happy();
            }

        }
    }
    //------------
    public void GoAngry(){
        // Same as GoHappy with the angry state.
        if (gameObject.activeInHierarchy) {
            for (int i = 0; i < MyTeam.TeamPlayer.Count; i++) {
                MyTeam.TeamPlayer[i].GoState_Anrgy();
            }
        }
    }

    //--------------
    public void BlokerDisbleCollid() {
        // Turns off the block collider on each current blocker.
        for (int i = 0; i < Blokers.Count; i++) {
            Blokers[i].Play_data.Physics_ctrl.DeActiveBlack();
        }
    }

    //***************** General

    public float GetAbitEffect_Fi(int rate ,int baze, float stamina) {
        float Max = 59;
        rate = 99 - rate;
        float returnValue = 1 - (rate / Max);
        // For a human side, 70% of the factor is fixed and 30% scales with stamina, so 0 stamina
        // leaves 70% of it.
        if(!AutoController)  returnValue = (returnValue * 0.7f) +(returnValue * (0.3f*(stamina/100)));

        // The factor is then multiplied by the baze argument.
        return returnValue * baze;
    }
}
//**********************************
