/*
 * Controls one player in a ball match. Initilize fills Play_data from a player record, sets
 * appearance and applies a status-based penalty. StartGame then starts a per-frame rotation loop
 * and sets run speed. The receive, pass and spike entry points each pick a technique and predict
 * where the ball reaches that technique's action-point height. They run the player to a spot
 * computed through the team's technique controller and schedule RunAction with Invoke, so the
 * animation starts on time. RunAction moves next_technique into doing_technique and dispatches by
 * name to the GoState methods. Those methods, together with RotationSyncAttime, work from the
 * shared Current_Rotation_Mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Player_Handler : MonoBehaviour
{

    /// <summary>
    /// HUD label that follows this player. It stays null until GetNameText runs, and Update and
    /// StartGame skip it while null.
    /// </summary>
    public Text MyNameShow;
    public Image MyStatusShow;
    public AudioClip CallSound;
    public AudioClip HCallSound;
    public GamePlay_Player Play_data;         //اطلاعات بازیکن در بازی
    public Player_Anim_ctrl Anim;        //کنترل انیمیشن ها
    public Player_Move moveCtrl;         //کنترل حرکت
    public Team_handler Myteam;
    public int ForwardAngle; //زاویه بازیکن وقتی به جلو نگاه میکند
    public int SideAngle;            //زاویه بازیکن وقتی به جای مخالف تور نگاه میکند
    private bool InCheckEndBlokerMove;
    public bool IsBloker;
    /// <summary>
    /// Handle kept so STOP_CheckEndBlokerMove can stop the exact loop that Start_CheckEndBlokerMove
    /// began.
    /// </summary>
    private Coroutine CheckEndBlokerMoveRoutine;
    private void Update()
    {
        // Each frame the label is placed at the screen point 2.5 units above the player and its
        // text is rewritten from Play_data, even while the label object is inactive.
        if (MyNameShow != null)
        {
            MyNameShow.transform.position =CameraControll.INS.Cam.WorldToScreenPoint( transform.position + Vector3.up * 2.5f);
            MyNameShow.text = Play_data.data.fr_nikname;
        }
    }
    public void GetNameText()
    {
        // Looks up a Text under the ButtonHandler object at "Static-HUD/" plus this object's name,
        // then hides it; showing it again is left to other code.
        MyNameShow = ButtonHandler.INS.transform.FindChild("Static-HUD/" + this.name).GetComponent<Text>();
            MyNameShow.gameObject.SetActive(false);
    }
    public void StartGame()
    {
        // Each call starts another endless RotationSync loop; nothing in this class stops it.
        StartCoroutine(RotationSync());
        // Speed is basespeed plus the team's ability effect, computed from the speed stat,
        // speedabiteffect and current PlayStamina. The int cast drops the fraction (5.9 becomes
        // 5). Initilize must run first, because it sets PlayStamina and DicAbit has already
        // lowered speed.
        int S = (int)(Game_handlr.Ins.GamePlayBalanceCtrl.MoveCtrl.basespeed + Myteam.GetAbitEffect_Fi(Play_data.data.speed,Game_handlr.Ins.GamePlayBalanceCtrl.MoveCtrl.speedabiteffect,Play_data.PlayStamina));
        moveCtrl.SetSpeed(S);
        if (MyNameShow != null)
        {
            MyNameShow.text = Play_data.data.fr_nikname;
        }
     
    }
    public void Initilize(player P)                 //آماده سازی اطلاعات بازیکن
    {
        Anim = GetComponent<Player_Anim_ctrl>();
        moveCtrl = transform.GetComponent<Player_Move>();

        Play_data.Physics_ctrl.MyRig = GetComponent<Rigidbody>();
        Play_data.Physics_ctrl.BodyCollider = GetComponent<CapsuleCollider>();
        // Must run before the status checks below, since they read data.status and DicAbit lowers
        // the stats held in Play_data.data.
        Play_data.data.Clone(P);
        Play_data.doing_technique = null;
        Play_data.next_technique = null;
        // Post L gets MyAKit and every other post gets MyHKit.
        if (Play_data.data.post==PlayerPost.L)
        Play_data.Appearance_ctrl.Set(ResourceCtrl.Ins.GetSkin(P.skintype.ToString()), Myteam.MyAKit,ResourceCtrl.Ins.GetShose());
        else
        Play_data.Appearance_ctrl.Set(ResourceCtrl.Ins.GetSkin(P.skintype.ToString()), Myteam.MyHKit,ResourceCtrl.Ins.GetShose());
        // HIREID minus one is the model index, and HIREID with HIREColor forms the resource key;
        // for example, HIREID 3 and colour 2 give index 2 and key "3_2".
        Play_data.Appearance_ctrl.SetHireModel(P.HIREID-1, ResourceCtrl.Ins.GetHire(P.HIREID+"_"+ P.HIREColor));

        // Status ladder: 0 gives 240 and -10, 1 gives 180 and -7, 2 gives 120 and -5, 3 gives 60
        // and -3. Any other value gives 0 and leaves the stats unchanged.
        if (Play_data.data.status == 0)                                      //ممتاز
        {
            Play_data.ButtonAddSpeed =240;
            DicAbit(10);
        }
        else if (Play_data.data.status == 1)                                 //خوب
        {
            Play_data.ButtonAddSpeed = 180;
            DicAbit(7);
        }
        else if (Play_data.data.status == 2)                                 //متوسط
        {
            Play_data.ButtonAddSpeed = 120;
            DicAbit(5);
        }
        else if (Play_data.data.status == 3)                                 //بد
        {
            Play_data.ButtonAddSpeed = 60;
            DicAbit(3);
        }
        else                                                                 //افت کرده
        {
            Play_data.ButtonAddSpeed = 0;
        }
        // Stamina starts full. The stamina methods below keep it within 50..100.
        Play_data.PlayStamina = 100;
    }
    /// <summary>
    /// Subtracts C from seven stats with no lower bound, so a stat smaller than C goes negative.
    /// Nothing here restores the values.
    /// </summary>
    public void DicAbit(int C)              //در صورت کیفیت بد و متوسط ، تاثیر گذار بر مهارت ها را کم میکند
    {
        Play_data.data.serviceaccuracy -= C;
        Play_data.data.servicepower -= C;
        Play_data.data.resive -= C;
        Play_data.data.pass -= C;
        Play_data.data.spack -= C;
        Play_data.data.block -= C;
        Play_data.data.speed -= C;
    }
    public void Dic_Action_Stamina()
    {
       // Only human-controlled teams outside training lose stamina.
       if (!Myteam.AutoController && Game_handlr.Ins.MatchType != MatchType.training)
        {
            // Loss is ActionDecStamina times (99 - clamp(stamina, 51, 99)) / 48. A stamina stat of
            // 99 loses nothing, 75 loses half, and 51 or below loses the full amount.
            Play_data.PlayStamina -= Game_handlr.Ins.GamePlayBalanceCtrl.STMCtrl.ActionDecStamina * ((99 - Mathf.Clamp(Play_data.data.stamina, 51, 99)) / 48f) ;
            Play_data.PlayStamina = Mathf.Clamp(Play_data.PlayStamina, 50, 100);
        }
    }
    public void Dic_Global_Stamina()
    {
        if (!Myteam.AutoController && Game_handlr.Ins.MatchType != MatchType.training)
        {
            // Same scaling as Dic_Action_Stamina, but with GlobalDecStamina.
            Play_data.PlayStamina -= Game_handlr.Ins.GamePlayBalanceCtrl.STMCtrl.GlobalDecStamina * ((99 - Mathf.Clamp(Play_data.data.stamina, 51, 99)) / 48f);
            Play_data.PlayStamina = Mathf.Clamp(Play_data.PlayStamina, 50, 100);
        }
    }
    public void IncStaminaForSet()
    {
        if (!Myteam.AutoController && Game_handlr.Ins.MatchType != MatchType.training)
        {  
            // Adds a flat SetAddStamina; the clamp caps the result at 100.
            Play_data.PlayStamina += Game_handlr.Ins.GamePlayBalanceCtrl.STMCtrl.SetAddStamina;
            Play_data.PlayStamina = Mathf.Clamp(Play_data.PlayStamina, 50, 100);
        }
    }




    //--------------------------------------State_Handeling-----------------------------------
    public void GoState_PSRV()
    {
        // The progress bar is shown only for human-controlled teams. The remaining reset
        // (colliders off, face forward, both technique slots cleared, movement stopped) applies to
        // every player.
        if (!Myteam.AutoController)
        {
            Hud_handler.INS.Show_PgBar(transform, Myteam.MyTeam.MyCourt);
        }
        Play_data.Physics_ctrl.DeActiveHand();
        Play_data.Physics_ctrl.DeActiveBlack();
        Anim.Psrv();
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.lookForward;
        Play_data.doing_technique = null;
        Play_data.next_technique = null;
        moveCtrl.BreakMove();
       
    }
    public void GoState_IDL_SEND_SRV(bool Front)
    {
        Play_data.Physics_ctrl.DeActiveBlack();
        Play_data.Physics_ctrl.DeActiveHand();
       
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.lookForward;
        
        Anim.IDL_SEND_SRV(Front);
        // Clearing next_technique makes any pending RunAction do nothing when it fires.
        Play_data.doing_technique = null;
        Play_data.next_technique = null;
        moveCtrl.BreakMove();
    }
    public void GoState_IDL_RSV_SRV()
    {
       
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.lookForward;
        Anim.IDL_RSV_SRV();
        Play_data.doing_technique = null;
        Play_data.next_technique = null;
        moveCtrl.BreakMove();
      
    }

    public void GoState_JumpSRV()
    {
        // Serve techniques go straight into doing_technique, unlike receive, pass and spike, which
        // wait in next_technique for RunAction.
        Game_handlr.Ins.ExBall.SetStop();     
        Anim.JumpSrv();
        Play_data.doing_technique = Myteam.Tctrl.GetTechnique("JumpSRV");
    }
    public void GoState_WaveSrv()
    {
        Game_handlr.Ins.ExBall.SetStop();     
        Anim.WaveSrv();
        Play_data.doing_technique = Myteam.Tctrl.GetTechnique("WaveSrv");
    }
    /// <summary>
    /// These plain animation states are reached from RunAction after it has set doing_technique and
    /// rotation.
    /// </summary>
    public void GoState_Rsv_Middle()
    {
        Anim.RSV_Middle();
    }
    public void GoState_RSV_Down()
    {
        Anim.RSV_Down();
    }
    public void RSV_Middle_FW()
    {
        Anim.RSV_Middle_FW();
    }
    public void GoState_RSV_Up()
    {
        Anim.RSV_Up();
    }
    public void GoState_RSV_Dive()
    {
        // The dive stops movement before animating, while the other receive states let the run
        // continue.
        moveCtrl.BreakMove();
        Anim.RSV_Dive();

    }
    public void GoState_Pass_Down()
    {
        moveCtrl.BreakMove();
        Anim.Pass_Down();
    }
    public void GoState_Pass_Up()
    {
        moveCtrl.BreakMove();
        Anim.Pass_Up();
    }

    public void GoState_Spack_Up()
    {
        moveCtrl.BreakMove();
        Anim.SpackUp();
    }
    public void GoState_Spack_Jump()
    {
       // Jumps only if the player is within the threshold of its move target. Otherwise NotSpack
       // plays and the move is not broken.
       if (Vector3.Distance(transform.position, moveCtrl.Target) <= Game_handlr.Ins.GamePlayBalanceCtrl.DistancePlayerNearToTargetMoveForCancelSpackThereshold) //چک کردن حرکت در حال انجام
        {
            moveCtrl.BreakMove();
            Anim.SpackJump();
        }
        else
        {
            Anim.NotSpack();
        }
   

    }
    public void GoState_Block_Jump()
    {
        // Block stat tiers pick the animation: 90+ gives 5, 80–89 gives 4, 70–79 gives 3, 60–69
        // gives 2, and anything lower gives 1; for example, 85 plays Bloack(4).
        int Block = Play_data.data.block;
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.lookForward;
        moveCtrl.BreakMove();
        if (Block >= 90)
            Anim.Bloack(5);
        else if (Block >= 80)
            Anim.Bloack(4);
        else if (Block >= 70)
            Anim.Bloack(3);
        else if (Block >= 60)
            Anim.Bloack(2);
        else
            Anim.Bloack(1);



    }
    public void GoState_Happy()
    {
        moveCtrl.BreakMove();
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.Center;
        // Applies one rotation step at once rather than waiting for the next RotationSync frame.
        RotationSyncAttime();
        Anim.Happy();
    }
    public void GoState_Anrgy()
    {
        moveCtrl.BreakMove();
        Hud_handler.INS.Hide_Target_Hiter();
        Hud_handler.INS.Hide_PgBar();
        Hud_handler.INS.Hide_SelectPlayer();
        // HUD parts are hidden in every case, but the reaction plays only when the player is not
        // in an action.
        if (!Play_data.doing_IsAction())
        {
            Play_data.Current_Rotation_Mode = Player_Rotition_mode.Center;
            RotationSyncAttime();
            Anim.Anrgy();
        }

    }
    public void GoSatate_ResiveBall(bool IsUP)
    {

        // ButtonAddSpeed reaches the buttons only for human-controlled teams, the HUD only for
        // Game_handlr's PlayerTeam, and Restart runs for every team.
        if (!Myteam.AutoController)
        {
            ButtonHandler.INS.HandelSpeed(Play_data.ButtonAddSpeed);
        }
        if (Myteam == Game_handlr.Ins.PlayerTeam)
        {
            Hud_handler.INS.Show_PgBar(transform, Myteam.MyTeam.MyCourt);
            ButtonHandler.INS.State_rsv();
        }
        ButtonHandler.INS.Restart();
        Play_data.Physics_ctrl.DeActiveHand();
        Play_data.Physics_ctrl.DeActiveBlack();

        Ball.BallWay W = Ball.Ins.LastBallWay;
		// Candidates are picked uniformly; Random.Range with int bounds excludes the upper bound.
		// Rsv_Up joins only when IsUP, so each candidate has a 1/3 or 1/4 chance.
		List<string> T = new List<string>() { "Rsv_Middle", "Rsv_Down","RSV_Middle_FW"};

        if (IsUP)
            T.Add("Rsv_Up");

		// Each name must exist in the team's TechniqueController, because the next line reads
		// next_technique's ActionPoint.
		Play_data.next_technique = Myteam.Tctrl.GetTechnique(T[Random.Range(0, T.Count)]);
		                                                               //انتخاب تکنیک برگشت های دریافت

        Vector3 FallPos = Ball.Ins.FindFallPos(W.v0, Play_data.next_technique.ActionPoint.position.y, W.alpha, W.StartPos, W.StartRot);
        // (-1000,1000,1000) is the value compared against for no fall point. A receive is
        // scheduled only for a valid point inside the team's own court; otherwise the player does
        // nothing.
        if (Myteam.ArangeCtrl.InMyCourt(FallPos) && FallPos != new Vector3(-1000, 1000, 1000))     //مطمن شدن از اولویت محاسبه تکنیک ها , مطمن شدن از زمین کوتاه افتادن توپ
        {
            // Delay equals the flight time to the action-point height, minus LastVelocityTime,
            // minus the animation length, so the animation begins Anim_Len before contact. For
            // example, 1.5 - 0.3 - 0.6 gives 0.6 s.
            float T_time = Ball.Ins.ReturnTime(W.alpha, W.v0, W.StartPos.y, Play_data.next_technique.ActionPoint.position.y) - (Ball.Ins.LastVelocityTime) - Play_data.next_technique.Anim_Len;
            //زمان پاس رسیدن توپ به نقطه اثر گذاری مشت و... ممسحه و
            Invoke("RunAction", T_time);

            // The rotation must be set before GetPosWithAngl, because the action-point offset
            // depends on it. MoveTo then reads the position that GetPosWithAngl just wrote into
            // the shared Tctrl transform.
            Myteam.Tctrl.transform.eulerAngles = new Vector3(0, Myteam.ArangeCtrl.MyZone.forward, 0);

            Myteam.Tctrl.GetPosWithAngl(Play_data.next_technique.ActionPoint.position, FallPos);
            moveCtrl.MoveTo(Myteam.Tctrl.transform.position, Player_Move.MoveType.Run_Front, true);

        }

    }
    public void GoSatate_PassBall(bool IsUP)
    {
        if (!Myteam.AutoController)
        {
            ButtonHandler.INS.HandelSpeed(Play_data.ButtonAddSpeed);
        }
        if (Myteam == Game_handlr.Ins.PlayerTeam)
        {
            Hud_handler.INS.Show_PgBar(transform, Myteam.MyTeam.MyCourt);
            ButtonHandler.INS.State_pass();
        }
        ButtonHandler.INS.Restart();
        Play_data.Physics_ctrl.DeActiveHand();
        Play_data.Physics_ctrl.DeActiveBlack();

        Ball.BallWay W = Ball.Ins.LastBallWay;
        List<string> T = new List<string>() { "Pass_Down" };
        if (IsUP) T.Add("Pass_Up");

        Play_data.next_technique = Myteam.Tctrl.GetTechnique(T[Random.Range(0, T.Count)]);

        Vector3 FallPos = Ball.Ins.FindFallPos(W.v0, Play_data.next_technique.ActionPoint.position.y, W.alpha, W.StartPos, W.StartRot);

        // Unlike receiving, a pass skips the own-court test and only needs a valid fall point.
        if (FallPos != new Vector3(-1000, 1000, 1000))
        {
            float T_time = Ball.Ins.ReturnTime(W.alpha, W.v0, W.StartPos.y, Play_data.next_technique.ActionPoint.position.y) - (Ball.Ins.LastVelocityTime) - Play_data.next_technique.Anim_Len;
           
            Invoke("RunAction", T_time);

            // Passes orient the technique controller to the zone's side angle instead of its
            // forward angle.
            Myteam.Tctrl.transform.eulerAngles = new Vector3(0, Myteam.ArangeCtrl.MyZone.side, 0);

            Myteam.Tctrl.GetPosWithAngl(Play_data.next_technique.ActionPoint.position, FallPos);
            moveCtrl.MoveTo(Myteam.Tctrl.transform.position, Player_Move.MoveType.Run_Front, true);
        }
    }
    public bool GoSatate_SpackBall()
    {
        if (!Myteam.AutoController)
        {
            ButtonHandler.INS.HandelSpeed(Play_data.ButtonAddSpeed);
        }
      

        // Returns false when no spike is scheduled, either because the fall point is invalid or
        // because it lies off the team's side.
        bool ActiveSpack = true;
        if (Myteam == Game_handlr.Ins.PlayerTeam)
        {
            Hud_handler.INS.Show_PgBar(transform, Myteam.MyTeam.MyCourt);
            ButtonHandler.INS.State_spk();
        }
        Hud_handler.INS.Show_Target_Hiter(transform);
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.lookForward;
        RotationSyncAttime();
        ButtonHandler.INS.Restart();
        Play_data.Physics_ctrl.DeActiveHand();
        Play_data.Physics_ctrl.DeActiveBlack();


        Ball.BallWay W = Ball.Ins.LastBallWay;
        Vector3 BPos=transform.position;
       
        // |x| is measured from x = 0. Within the threshold the player always uses Spk_Up.
        if (Mathf.Abs(BPos.x) <= Game_handlr.Ins.GamePlayBalanceCtrl.DistancePlayerNearTorForSpackThereshold)                                              //بزنه بالا هرتور توپ متمرکز بشه نزنیم بالا اگر دور از تور باشه و خوب نزنیم
        {
            Play_data.next_technique = Myteam.Tctrl.GetTechnique("Spk_Up");
        }
        else
        {
			// Farther out, the horizontal distance to the start of the ball's last path decides:
			// close gives Spk_Up, otherwise Spk_Jump.
			Vector3 V3 = Ball.Ins.LastBallWay.StartPos;
			Vector3 PPos = transform.position;
			V3.y=PPos.y;

			if (Vector3.Distance(V3, transform.position) <= Game_handlr.Ins.GamePlayBalanceCtrl.DistanceNearSeeterAndTargetHiterThreshold)
            {
                Play_data.next_technique = Myteam.Tctrl.GetTechnique("Spk_Up");

            }
            else
            {
                Play_data.next_technique = Myteam.Tctrl.GetTechnique("Spk_Jump");
            }
        }
        Vector3 FallPos = Ball.Ins.FindFallPos(W.v0, Play_data.next_technique.ActionPoint.position.y, W.alpha, W.StartPos, W.StartRot);
        if (FallPos != new Vector3(-1000, 1000, 1000))                    //مطمن شدن از رسیدن توپ به ارتفاع پاس
        {
            float T_time = Ball.Ins.ReturnTime(W.alpha, W.v0, W.StartPos.y, Play_data.next_technique.ActionPoint.position.y) - (Ball.Ins.LastVelocityTime) - Play_data.next_technique.Anim_Len;
            //زمان پاس رسیدن توپ به نقطه اثر گذاری مشت و... ممسحه و
            if (Myteam.ArangeCtrl.InMySide(FallPos))
            {
                Invoke("RunAction", T_time);

                Myteam.Tctrl.transform.eulerAngles = new Vector3(0, Myteam.ArangeCtrl.MyZone.forward, 0);

                Myteam.Tctrl.GetPosWithAngl(Play_data.next_technique.ActionPoint.position, FallPos);
                moveCtrl.MoveTo(Myteam.Tctrl.transform.position, Player_Move.MoveType.Run_Front, true);
                // An AI-controlled opponent is told the fall point so its block can line up.
                if (Myteam.OppTeam.AutoController)
                {
                    Myteam.OppTeam.SyncBloackWithPass(FallPos);
                }
           
            }
            else
            {
              
                Anim.NotSpack();
                ActiveSpack = false;
            }
        }
        else
            ActiveSpack = false;

        return ActiveSpack;

    }
    /// <summary>
    /// Called through Invoke by its name string, so renaming it breaks scheduling silently. The
    /// rotation mode comes from the technique and one rotation step is applied at once. Names are
    /// compared case-sensitively, and an unmatched name leaves doing_technique set without any
    /// animation.
    /// </summary>
    public void RunAction()
    {
        if (Play_data.next_technique != null)
        {
            Play_data.doing_technique = Play_data.next_technique;
            Play_data.next_technique = null;
            Play_data.Current_Rotation_Mode = Play_data.doing_technique.Technique_Rotation;
            RotationSyncAttime();

            if (Play_data.doing_technique.Technique_Name == "Rsv_Middle")
            {
                GoState_Rsv_Middle();

            }
            else if (Play_data.doing_technique.Technique_Name == "Rsv_Down")
            {
                GoState_RSV_Down();
            }
            else if (Play_data.doing_technique.Technique_Name == "Rsv_Up")
            {
                GoState_RSV_Up();
            }
            else if (Play_data.doing_technique.Technique_Name == "Rsv_Dive")
            {
                GoState_RSV_Dive();
            }
            else if (Play_data.doing_technique.Technique_Name == "Pass_Down")
            {
                GoState_Pass_Down();
            }
            else if (Play_data.doing_technique.Technique_Name == "Pass_Up")
            {
                GoState_Pass_Up();
            }
            else if (Play_data.doing_technique.Technique_Name == "Spk_Up")
            {
                GoState_Spack_Up();
            }
            else if (Play_data.doing_technique.Technique_Name == "Spk_Jump")
            {
                GoState_Spack_Jump();
            }
            else if (Play_data.doing_technique.Technique_Name == "Block")
            {
                GoState_Block_Jump();
            }
            else if (Play_data.doing_technique.Technique_Name == "RSV_Middle_FW")
            {
               
                RSV_Middle_FW();

            }




        }
    }
    /// <summary>
    /// Takes the player-to-action-point offset, turns it for the requested facing and adds it to
    /// Src. faceDown negates x and z, Righ maps (x,z) to (z,-x), Left maps (x,z) to (-z,x), and
    /// Back or any other value keeps it as is. For example, offset (1,0,2) with Righ gives
    /// (2,0,-1).
    /// </summary>
    public Vector3 GetTargetPos(Vector3 Src, Vector3 ActionPoint, GetPos P)                //محاسبه جایجایی مورد نیاز بازیکن تا اثر اکشن (پس و مشت و ... برای دست گرفتن بازیکن متناسب با جهت انجام )
    {
        Vector3 Target = Src;
        Vector3 ReturnVec = transform.position - ActionPoint;

        if (P == GetPos.faceDown)
        {
            ReturnVec = new Vector3(ReturnVec.x * -1, ReturnVec.y, ReturnVec.z * -1);
        }

        else if (P == GetPos.Righ)
        {
            ReturnVec = new Vector3(ReturnVec.z, ReturnVec.y, ReturnVec.x * -1);
        }

        else if (P == GetPos.Left)
        {
            ReturnVec = new Vector3(ReturnVec.z * -1, ReturnVec.y, ReturnVec.x);
        }
        else if (P == GetPos.Back)
        {
            ReturnVec = new Vector3(ReturnVec.x, ReturnVec.y, ReturnVec.z);
        }
        return Src + ReturnVec;
    }

    //------------------Ectra Event------------------------
    public void MoveEndedListener()                 //تمام شدن حرکت بازیکن (تکنیک ها ممکن است داشته باشند ها)
    {
        // Movement ending during an action leaves animation and rotation to that action. Otherwise
        // blockers face forward and everyone else follows the ball.
        if (!Play_data.doing_IsAction())
        {
            Anim.Idle();
            if (IsBloker)
            {
                Play_data.Current_Rotation_Mode = Player_Rotition_mode.lookForward;
            }
            else
            {
                Play_data.Current_Rotation_Mode = Player_Rotition_mode.FollowBall;
            }
        }
    }
    public void RotationSyncAttime()                                //چرخش بازیکن بر اساس حالت برگشت بازیکن 
    {
        // Turns on the horizontal plane toward the ball by a deltaTime times PlayerRotationSpeed
        // step. The "rotation" trigger fires only when that step exceeds 2 degrees.
        if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.FollowBall)
        {
            Vector3 B = Ball.Ins.transform.position;
            Vector3 P = transform.position;
            P.y = B.y;

            var rotation = Quaternion.Slerp(transform.rotation,
                                            Quaternion.LookRotation(B - P), Time.deltaTime * Game_handlr.Ins.GamePlayBalanceCtrl.MoveCtrl.PlayerRotationSpeed);
            var angle = transform.rotation;
			if (Quaternion.Angle(angle, rotation) > 2)
			{
                Anim.anim.SetTrigger("rotation");
            }
            transform.rotation = rotation;
        }
        else if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.Center)
        {
            transform.LookAt(Myteam.ArangeCtrl.MyZone.Center.transform.position);
            // Keeps only yaw, so the player never tilts toward a point at another height.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        }
        else if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.TargetMove)
        {

            Vector3 Dir = moveCtrl.Target - transform.position;
            // Targets closer than 0.3 are ignored, so direction is never taken from a near-zero
            // vector.
            if (Dir.magnitude > 0.3f)
            {
                transform.rotation = Quaternion.LookRotation(Dir);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }

        }
        else if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.Side)
        {
            transform.eulerAngles = new Vector3(0, SideAngle, 0);
        }
        else if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.lookForward)
        {
		  // LerpAngle follows the short way around, so going from 350 to 10 degrees passes through
		  // 0 rather than back through 180.
		  transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(transform.eulerAngles.y, ForwardAngle, Time.deltaTime * Game_handlr.Ins.GamePlayBalanceCtrl.MoveCtrl.PlayerRotationSpeed), 0);
		}
        else if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.Ball_landing_location)
        {
            transform.LookAt(Hud_handler.INS.Ball_Fall_Pos.position);
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
        else if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.ActionManagerAngle)
        {
            // Copies the yaw that the GoSatate methods last gave the technique controller.
            transform.eulerAngles = new Vector3(0, Myteam.Tctrl.transform.eulerAngles.y, 0);
        }
    }
    IEnumerator RotationSync()
    {
   
        while (true)
        {
          
                // Runs every frame for as long as the coroutine lives; it never leaves the loop on
                // its own.
                RotationSyncAttime();
            
           
            yield return null;
        }

    }


    public void LookBall()                              // حالت چرخش پویا (روبال میچرخه )
    {
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.FollowBall;
    }
   
    public void SendServTime()                          //آماده سازی برای سرویس زدن
    {
        Hud_handler.INS.Hide_PgBar();
        Hud_handler.INS.Hide_SelectPlayer();
        Myteam.SendServTime();
        StopCoroutine("WaitNoDoiningMove");
        // The target is the first entry of the zone's Send_Srv_Pos list.
        moveCtrl.MoveIfNotAction(Myteam.ArangeCtrl.MyZone.Send_Srv_Pos[0].position, Player_Move.MoveType.Run_Front, true);
    }
    public void IDL()
    {
        Play_data.Current_Rotation_Mode = Player_Rotition_mode.FollowBall;
        Anim.Idle();
    }
    public IEnumerator Endtechnique()                       //پس از پایان تکنیک (تصحیح خطا و انتقال به حالت بزار موقعیت فعال بعدی)
    {
        // Only lookForward is switched to FollowBall; any other mode is kept.
        if (Play_data.Current_Rotation_Mode == Player_Rotition_mode.lookForward)
            Play_data.Current_Rotation_Mode = Player_Rotition_mode.FollowBall;

        Anim.Idle();
        yield return new WaitForSeconds(0.1f);
        // Cleared 0.1 s after the idle starts, so the player still counts as acting during that
        // gap.
        Play_data.doing_technique = null;

    }
    public void Hand_Collide_State(int State)           //فعال یا غیر فعال کرن خطوط کلیک-در فعال . برای موثر در برخورد با تور و ... در شرایط معین
    {
        // 1 turns the hand collider on and any other value turns it off; Block_Collide_State
        // follows the same rule.
        if (State == 1)
            Play_data.Physics_ctrl.ActiveHand();
        else
            Play_data.Physics_ctrl.DeActiveHand();
    }
    public void Block_Collide_State(int State)
    {
        if (State == 1)
            Play_data.Physics_ctrl.ActiveBlack();
        else
            Play_data.Physics_ctrl.DeActiveBlack();

    }
    public void BlokerMoveState(Vector3 Tar, bool Isleft)
    {
        // CourtB mirrors the side. After the flip, Isleft plays Run_Right and the opposite plays
        // Run_Left.
        if(Myteam.MyTeam.MyCourt==PlayCourt.CourtB)
        {
            Isleft = !Isleft;
        }
        // The flag is set even when an action blocks the move; CheckEndBlokerMove then clears it
        // on the next frame the player is not moving.
        moveCtrl.IsBlokerPosCheng = true;
        if (!Play_data.doing_IsAction())
        {
            if (Isleft) Anim.Run_Right(); else Anim.Run_Left();
            moveCtrl.MoveTo(Tar, Player_Move.MoveType.Run_Side, false);
        }
    }
    public void Start_CheckEndBlokerMove()
    {
        CheckEndBlokerMoveRoutine = StartCoroutine(CheckEndBlokerMove());
    }
    public void STOP_CheckEndBlokerMove()
    {
        if (CheckEndBlokerMoveRoutine != null)
        {
            StopCoroutine(CheckEndBlokerMoveRoutine);
            CheckEndBlokerMoveRoutine = null;
        }
    }
    IEnumerator CheckEndBlokerMove()
    {
        while (true)
        {
            // Polls every frame. When a flagged blocker move has ended, it clears the flag once
            // and idles the player unless an action is running.
            if (moveCtrl.IsBlokerPosCheng && !moveCtrl.InMove)
            {
                moveCtrl.IsBlokerPosCheng = false;
                if (!Play_data.doing_IsAction())
                {
                    Anim.Idle();
                }
            }

            yield return null;
        }
    }

    void OnAnimatorIK(int layerIndex)
    {
    }
}
