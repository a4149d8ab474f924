/*
 * Drives the volleyball: it launches the ball along a projectile path, predicts where that path
 * meets a given height, and reacts to hits on blockers, the net, the court and players' hands.
 * SendToPos solves the launch speed and flight time for a target with CalV0 and ReturnTime, aims
 * the transform, and hands off to AddVelocity, which sets global gravity, applies the velocity and
 * records the path in LastBallWay. FindFallPos turns a speed, elevation and heading into the
 * landing point that the collision handlers and the HUD marker use. The collision handler reads
 * and writes the shared match state on Game_handlr.Ins and acts only while that state is InGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Effect prefabs, looked up by GameObject name in SetEffect.
    /// </summary>
    public GameObject[] Effect;
    public Renderer MyRendere;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened Ball is the one other scripts reach through
    /// Ins.
    /// </summary>
    public static Ball Ins;

    /// <summary>
    /// Current effect instance, parented to the ball; destroyed on the next SetEffect call and
    /// toggled by Show_Effect and Hide_Effect.
    /// </summary>
    private GameObject tempefffect;

    /// <summary>
    /// Replaces any current effect with a fresh instance of the prefab named nameeffect, placed at
    /// and parented to the ball; with no matching name the ball is left with no effect.
    /// </summary>
    public void SetEffect(string nameeffect)
    {
        if (tempefffect != null)
        {
            Destroy(tempefffect);
        }
        for (int i = 0; i < Effect.Length; i++)
        {
            if (Effect[i].name == nameeffect)
            {

                tempefffect = Instantiate(Effect[i], transform.position, transform.rotation);
                tempefffect.transform.SetParent(transform);
            }
        }
    }

    /// <summary>
    /// Snapshot of one launch: speed v0, elevation alpha in degrees above horizontal, start
    /// transform, predicted landing point and, when filled by the SendToPos methods, the predicted
    /// flight time in seconds.
    /// </summary>
    public class BallWay
    {
        public float v0;
        public float alpha;
        public Vector3 StartPos;
        public Quaternion StartRot;
        public Vector3 fallpos;
        public float time;

    }


    public Rigidbody MyRig;

    void Awake()
    {
        Ins = this;
    }
    public void Show_Effect()
    {
        if (tempefffect != null)
        {
            tempefffect.gameObject.SetActive(true);
        }
    }
    public void Hide_Effect()
    {
        if (tempefffect != null)
        {
            tempefffect.gameObject.SetActive(false);
        }
    }

    [HideInInspector]
    public BallWay LastBallWay = new BallWay();
    [HideInInspector]
    public float LastVelocityTime;
    public bool StartTimer;
    /// <summary>
    /// Launches the ball along transform.forward at speed Pow, so the rotation must be set before
    /// calling. Physics.gravity is global, so the chosen gravity applies to every rigidbody in the
    /// scene. The path is recorded in LastBallWay with its fall point at height 0, and the flight
    /// timer restarts from zero.
    /// </summary>
    public void AddVelocity(float Pow, float gravity)
    {
        Physics.gravity = new Vector3(0, gravity, 0);
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = transform.forward * Pow;
        GetComponent<Rigidbody>().AddRelativeTorque(transform.forward * 100000);
        // Unity stores an upward pitch as 360 minus the angle, so a ball tilted 30 degrees up
        // reads eulerAngles.x 330 and gives alpha 30; a downward tilt of 10 reads 10 and gives
        // 350, whose tangent equals that of -10 degrees.
        LastBallWay.alpha = 360 - transform.eulerAngles.x;
        LastBallWay.StartPos = transform.position;
        LastBallWay.StartRot = transform.rotation;
        LastBallWay.v0 = Pow;
        LastBallWay.fallpos = FindFallPos(Pow, 0, LastBallWay.alpha, transform.position, transform.rotation);
        LastVelocityTime = 0;
        StartTimer = true;
        if (Hud_handler.INS.Ball_Fall_Pos != null)
        {
            // The HUD marker gets the same ground-level prediction, then its y is forced to 0 so
            // it sits on the floor even when the sentinel point comes back.
            Hud_handler.INS.Ball_Fall_Pos.position = FindFallPos(Pow, 0, 360 - transform.eulerAngles.x, transform.position, transform.rotation);

            Hud_handler.INS.Ball_Fall_Pos.position = new Vector3(Hud_handler.INS.Ball_Fall_Pos.position.x, 0, Hud_handler.INS.Ball_Fall_Pos.position.z);

            Hud_handler.INS.Ball_Fall_Pos.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Velocity sampled every FixedUpdate, so the collision handler sees the speed from before the
    /// physics step that produced the contact.
    /// </summary>
    Vector3 oldVel;
    /// <summary>
    /// Returns where a ball launched from Startpos at speed v0 and elevation Alpha in degrees comes
    /// down to height y, with the heading taken from the yaw of startRot. It solves Startpos.y +
    /// d·tan(Alpha) − g·d²/(2·v0²·cos²(Alpha)) = y for the horizontal distance d, g being the
    /// current gravity magnitude. If v0 is not positive or no such d exists, it returns the
    /// sentinel (-1000, 1000, 1000).
    /// </summary>
    public Vector3 FindFallPos(float v0, float y, float Alpha, Vector3 Startpos, Quaternion startRot)
    {
        Vector3 r = new Vector3();
        if (v0 > 0)
        {

            var a = Mathf.Abs(Physics.gravity.y);
            float a0 = Startpos.y;

            var g = Mathf.Pow(Mathf.Cos(Alpha * (Mathf.PI / 180)), 2);
            var C = Mathf.Tan(Alpha * (Mathf.PI / 180));

            float A = -(a / (2 * (v0 * v0) * g));
            float B = C;
            float C1 = (a0 + -y);
            var delta1 = (B * B - 4 * (A * C1));
            float sqrtDelta = Mathf.Sqrt(delta1);
            // A negative discriminant means the path never reaches height y; Mathf.Sqrt then
            // yields NaN, which routes to the sentinel.
            if (!float.IsNaN(sqrtDelta))
            {
                // A is negative, so this root is the far, descending crossing. Example: g 10, v0
                // 10, Alpha 45, start and target height 0 give A = -0.1, B = 1, C1 = 0, delta 1,
                // so x1 = (-1 - 1)/(-0.2) = 10.
                var x1 = (-B - sqrtDelta) / (2f * A);
                var x2 = (-B + sqrtDelta) / (2f * A);
                // The distance is laid out along the yaw: yaw 0 moves along +z, yaw 90 along +x.
                r.x = Startpos.x + x1 * Mathf.Sin(startRot.eulerAngles.y * (Mathf.PI / 180));
                r.y = y;
                r.z = Startpos.z + x1 * Mathf.Cos(startRot.eulerAngles.y * (Mathf.PI / 180));
            }
            else
            {
                r = new Vector3(-1000, 1000, 1000);
            }

        }
        else
        {

            r = new Vector3(-1000, 1000, 1000);
        }

        return r;

    }

    private Transform Parent;
    /// <summary>
    /// Loop flag for UpdateFlow; clearing it through OffFlow ends the loop on its next frame.
    /// </summary>
    bool Flow;
    /// <summary>
    /// Makes the ball copy p's position and rotation every frame; the rigidbody is made kinematic
    /// so physics does not fight the copying, and a later launch must clear isKinematic again, as
    /// AddVelocity does.
    /// </summary>
    public void OnFlow(Transform p)
    {
        Flow = true;
        Parent = p;
        MyRig.isKinematic = true;
        StartCoroutine(UpdateFlow());
    }
    public void OffFlow()
    {
        Flow = false;
    }

    IEnumerator UpdateFlow()
    {
        while (Flow)
        {

            transform.position = Parent.position;
            transform.rotation = Parent.rotation;
            yield return null;
        }

    }
    /// <summary>
    /// Aims the ball at RRR, solves the speed that reaches it at elevation alpha under the given
    /// gravity, launches it and returns the planned path. Gravity is set first because CalV0 and
    /// ReturnTime read Physics.gravity.
    /// </summary>
    public BallWay SendToPos(Vector3 RRR, float alpha, float gravity)
    {
        Physics.gravity = new Vector3(0, gravity, 0);
        Vector3 A = RRR;
        GetComponent<Rigidbody>().isKinematic = false;
        transform.LookAt(A);

        Vector3 B = transform.position;
        Vector3 C = A;
        // Flattening the target to the ball's height makes AB the horizontal distance the formulas
        // expect.
        C.y = B.y;
        var AB = Vector3.Distance(B, C);
        float y0 = transform.position.y;
        float y = A.y;
        var a = Mathf.Abs(Physics.gravity.y);



        float v0 = CalV0(alpha, AB, y, y0);

        float time = ReturnTime(alpha, v0, y0, y);
          transform.LookAt(A);
        // Pitch is set after LookAt so transform.forward keeps the heading but rises by alpha,
        // which AddVelocity then uses as the launch direction.
        transform.eulerAngles = new Vector3(360 -alpha, transform.eulerAngles.y, transform.eulerAngles.z);

        BallWay tempway = new BallWay();
        tempway.StartPos = transform.position;
        tempway.StartRot = transform.rotation;
        tempway.v0 = v0;
        tempway.time = time;
        tempway.alpha = alpha;
        // Predicted landing at height 0.02 rather than exactly on the floor.
        tempway.fallpos = FindFallPos(v0, 0.02f, alpha, transform.position, transform.rotation);
        GetComponent<Rigidbody>().isKinematic = false;

        AddVelocity(v0, gravity);

        // AddVelocity replaced LastBallWay with its own record, which has no time; this puts the
        // full plan back, so these two steps must stay in this order.
        LastBallWay = tempway;

        return tempway;
    }

    /// <summary>
    /// Time for a launch at v0 and alpha to go from height y0 to y, solving y0 + v0·sin(alpha)·t −
    /// g·t²/2 = y; t2 is the later, descending root. Example: g 10, v0 10, alpha 30, y0 = y give B
    /// = 5, sqrt 5, t2 = (-5 - 5)/(-10) = 1 second.
    /// </summary>
    public float ReturnTime(float alpha, float v0, float y0, float y)
    {
        var a = Mathf.Abs(Physics.gravity.y);
        float A = -0.5f * a;
        float B = v0 * Mathf.Sin(alpha * (Mathf.PI / 180));
        var delta1 = (B * B - 4 * (A * (y0 + -y)));
        var t1 = (-B + Mathf.Sqrt(delta1)) / (2 * A);
        var t2 = (-B - Mathf.Sqrt(delta1)) / (2 * A);
        return t2;
    }

    /// <summary>
    /// Speed needed at elevation Alpha to cover horizontal distance x from height y0 to y: v0² =
    /// g·x²/(2·cos²(Alpha)·(x·tan(Alpha) + y0 − y)). Physics.gravity.y is negative, so the negated
    /// denominator gives a positive result, and Abs keeps the square root real. Example: g 10,
    /// Alpha 45, x 10, y0 = y give 100, so v0 = 10.
    /// </summary>
    public float CalV0(float Alpha, float x, float y, float y0)
    {
        var g = Physics.gravity.y;
        var a = Mathf.Pow(Mathf.Cos(Alpha * (Mathf.PI / 180)), 2);
        var b = Mathf.Tan(Alpha * (Mathf.PI / 180));
        var delta = (g * (x * x)) / ((2 * a) * -(x * b + y0 + -y));
        return Mathf.Sqrt(Mathf.Abs(delta));
    }

    void FixedUpdate()
    {
        oldVel = MyRig.velocity;
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer advances by
        // physics steps.
        if (StartTimer)
            LastVelocityTime += Time.deltaTime;
    }

    /// <summary>
    /// Builds the same plan as SendToPos and turns the ball to its launch direction, but applies no
    /// velocity, uses the gravity already in Physics.gravity, predicts the landing at the target's
    /// own height and leaves LastBallWay unchanged.
    /// </summary>
    public BallWay SendToPosNoVellocirt(Vector3 tar, float alpha, float gravity)
    {
        GetComponent<Rigidbody>().isKinematic = false;
        transform.LookAt(tar);
        transform.eulerAngles = new Vector3(360 -alpha, transform.eulerAngles.y, transform.eulerAngles.z);

        Vector3 B = transform.position;
        Vector3 C = tar;
        B.y = C.y;
        var AB = Vector3.Distance(B, C);
        float y0 = transform.position.y;
        float y = tar.y;

        float v0 = CalV0(alpha, AB, y, y0);
        float time = ReturnTime(alpha, v0, y0, y);

        BallWay tempway = new BallWay();
        tempway.StartPos = transform.position;
        tempway.StartRot = transform.rotation;
        tempway.v0 = v0;
        tempway.time = time;
        tempway.alpha = alpha;
        tempway.fallpos = FindFallPos(v0, tar.y, alpha, transform.position, transform.rotation);

        return tempway;
    }

    /// <summary>
    /// A blocker ("BLK") or the net ("TOR") sends the ball on a new path and points a team's
    /// defence at it, while "Court" and "Out" surfaces end the rally through ScoreState.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (Game_handlr.Ins.LastBallSate == BallState.InGame)
        {
            if (other.collider.tag == "BLK")
            {
             
                Game_handlr.Ins.lastacton = TeamState_Action.Bloking;
                if (Game_handlr.Ins.ActiveReporter)
                    Game_handlr.Ins.RepCtrl.SpickAboutSituation(new List<Situation>
                {
                    Situation.BLK
                }, false);
                // Made kinematic here and released again inside SendToPos below.
                MyRig.isKinematic = true;
                Game_handlr.Ins.Arena_Chenger.TorColid.enabled = false;
                Player_Handler blP = other.transform.parent.GetComponent<Player_Handler>();
                blP.Myteam.BlokerDisbleCollid();
                // Both teams' remaining counts return to 3 after a block.
                Game_handlr.Ins.HomeTeam.RemainingDast = 3;
                Game_handlr.Ins.AwayTeam.RemainingDast = 3;
                Game_handlr.Ins.LastTouthBallTeam = blP.Myteam.MyTeam.MyTeamName;

                ContactPoint contact = other.contacts[0];
                Hud_handler.INS.Ball_Fall_Pos.position = contact.point;
                // transform.forward now points along the contact normal.
                transform.rotation = Quaternion.LookRotation(contact.normal);

                float VVecFor;
                VVecFor = Vector3.Reflect(oldVel, contact.normal).magnitude;
                VVecFor = 3.4f;
                // The rebound target is x = 3.4, or -3.4 for a blocker on CourtB, at height 0.1 on
                // the centre line, launched with alpha -5, a slightly downward angle.
                if (blP.Myteam.MyTeam.MyCourt == PlayCourt.CourtB)
                    VVecFor *= -1;
                Vector3 WhereIwantGo = new Vector3(0, 0, 0);
                WhereIwantGo.z = 0;
                WhereIwantGo.x = VVecFor;
                WhereIwantGo.y = 0.1f;
                Ins.SendToPos(WhereIwantGo, -5, Game_handlr.Ins.GamePlayBalanceCtrl.Gravity_ColidBlock);

                if (Game_handlr.Ins.MatchType != MatchType.training)
                {
                    // LastBallWay now holds the rebound plan from SendToPos. For a negative
                    // landing x the away team is sent to defend when the home team is on CourtA,
                    // otherwise the home team; a non-negative x reverses the choice.
                    if (LastBallWay.fallpos.x < 0)
                    {
                        if (Game_handlr.Ins.HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
                        {
                            Game_handlr.Ins.AwayTeam.ChengPlayFolowToMyDefender();
                        }
                        else
                        {
                            Game_handlr.Ins.HomeTeam.ChengPlayFolowToMyDefender();
                        }
                    }
                    else
                    {
                        if (Game_handlr.Ins.HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
                        {
                            Game_handlr.Ins.HomeTeam.ChengPlayFolowToMyDefender();
                        }
                        else
                        {
                            Game_handlr.Ins.AwayTeam.ChengPlayFolowToMyDefender();
                        }
                    }
                }
                if (Game_handlr.Ins.MatchType == MatchType.training && Game_handlr.Ins.TrainigKey == TrainLevelKey.BLK_TR)
                {
                    Trainctrl.INS.NewResult(true, Game_handlr.Ins.TrainigKey);
                }


                BallSoundCtrl.INS.Play_Black();
            }
            else if (other.collider.tag == "TOR")
            {

                Game_handlr.Ins.Arena_Chenger.enabled = false;
                ContactPoint contact = other.contacts[0];
                Hud_handler.INS.Ball_Fall_Pos.position = contact.point;
                transform.rotation = Quaternion.LookRotation(contact.normal);

                float VVecFor;
                VVecFor = Vector3.Reflect(oldVel, contact.normal).magnitude;

                var a = transform.eulerAngles.x;
                MyRig.isKinematic = true;

                // Rebound speed is half the pre-impact speed clamped to 5–7: 16 gives 8, lowered
                // to 7; 6 gives 3, raised to 5. AddVelocity then launches along the net's normal.
                var Po = Mathf.Clamp(VVecFor / 2, 5, 7);
                AddVelocity(Po, Game_handlr.Ins.GamePlayBalanceCtrl.Gravity_ColidTor);

                // Same side choice as for a block, using the fall point AddVelocity just recorded.
                if (LastBallWay.fallpos.x < 0)
                {
                    if (Game_handlr.Ins.HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
                    {
                        Game_handlr.Ins.AwayTeam.ChengPlayFolowToMyDefender();
                    }
                    else
                    {
                        Game_handlr.Ins.HomeTeam.ChengPlayFolowToMyDefender();
                    }
                }
                else
                {
                    if (Game_handlr.Ins.HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
                    {
                        Game_handlr.Ins.HomeTeam.ChengPlayFolowToMyDefender();
                    }
                    else
                    {
                        Game_handlr.Ins.AwayTeam.ChengPlayFolowToMyDefender();
                    }
                }
                BallSoundCtrl.INS.Play_Tor();
            }
            else if (other.collider.tag == "Court")
            {
                BallSoundCtrl.INS.Play_Zamin();
                Game_handlr.Ins.Arena_Chenger.enabled = true;
                // A ball that passed under the net is scored Out. Otherwise the landing point is
                // tested with boundaries excluded: x between -9.2 and 0 gives PithA, between 0 and
                // 9.2 gives PithB, each only for z between -4.75 and 4.75; anything else is Out.
                if (!UnderToor)
                {
                    Vector3 c = other.contacts[0].point;
                    Hud_handler.INS.Ball_Fall_Pos.position = new Vector3(c.x, 0, c.z);
                    if (c.x < 0 && c.x > -9.2f && c.z > -4.75f && c.z < 4.75f)
                    {
                        Game_handlr.Ins.LastBallSate = BallState.PithA;
                        Game_handlr.Ins.ScoreState();
                    }
                    else if (c.x > 0 && c.x < 9.2f && c.z > -4.75f && c.z < 4.75f)
                    {
                        Game_handlr.Ins.LastBallSate = BallState.PithB;
                        Game_handlr.Ins.ScoreState();
                    }
                    else
                    {
                        Game_handlr.Ins.LastBallSate = BallState.Out;
                        Game_handlr.Ins.ScoreState();
                    }
                }
                else
                {
                    Game_handlr.Ins.LastBallSate = BallState.Out;
                    Game_handlr.Ins.ScoreState();
                }
            }
            else if (other.collider.tag == "Out")
            {
                BallSoundCtrl.INS.Play_Zamin();
                Game_handlr.Ins.Arena_Chenger.enabled = true;
                Game_handlr.Ins.LastBallSate = BallState.Out;
                Game_handlr.Ins.ScoreState();
            }


        }
    }

    /// <summary>
    /// Set when the ball enters the UnderTor trigger; cleared when a hand touch does not end the
    /// rally.
    /// </summary>
    public bool UnderToor = false;


    private void OnTriggerEnter(Collider other)
    {

        if (other.tag == "UnderTor")
        {
            UnderToor = true;
        }
        else if (other.tag == "Hand" && Game_handlr.Ins.LastBallSate == BallState.InGame)
        {
            Game_handlr.Ins.Arena_Chenger.enabled = true;
            Player_Handler otherPlayerController = other.transform.parent.GetComponent<Player_Handler>();
            // After the ball has passed under the net, a touch by a team other than the last one
            // to touch it ends the rally as Out; otherwise the ball goes to OutGame and the
            // player's team takes over through BallCollidPlayHand.
            if (UnderToor && Game_handlr.Ins.LastTouthBallTeam != otherPlayerController.Myteam.MyTeam.MyTeamName)
            {
                Game_handlr.Ins.LastBallSate = BallState.Out;
                Game_handlr.Ins.ScoreState();
            }
            else
            {
                UnderToor = false;
                Game_handlr.Ins.LastBallSate = BallState.OutGame;
                otherPlayerController.Myteam.BallCollidPlayHand();
            }
        }


    }
}
