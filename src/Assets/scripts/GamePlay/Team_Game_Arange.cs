/*
 * Places the team's players for each phase of play: serving, receiving a serve, the opening
 * attack, defence, setter moves and blocking. Target transforms come from the ZoneManager in
 * MyZone, and players and rally roles (receiver, setter, target hitter, blockers) come from the
 * Team_handler on the same GameObject, fetched in Awake, so Awake must run before any arrangement
 * method is called. Serve and receive layouts teleport players with JumpToPos, while in-rally
 * layouts send them running through MoveTo or MoveIfNotAction. The serve, receive, opening-attack
 * and defence layouts finish by resetting the zone's block place controller.
 */
using UnityEngine;

public class Team_Game_Arange : MonoBehaviour
{

    /// <summary>
    /// Cached in Awake from this GameObject; every arrangement method reads players and roles
    /// through it.
    /// </summary>
    Team_handler teamctrl;

    /// <summary>
    /// Supplies every target position; Send_Srv_Pos must hold at least six transforms, and each
    /// Resive_Srv_Pos entry at least six children.
    /// </summary>
    public ZoneManager MyZone;
    void Awake()
    {
        teamctrl = GetComponent<Team_handler>();
    }

    /// <summary>
    /// WheelCount 1 to 6 picks a rotation, and each branch maps the six roles to a different order
    /// of Send_Srv_Pos slots. The player placed in slot 0 is then jumped again to SRVPos, so slot 0
    /// ends up empty. For example, with WheelCount 2, RHiter lands on slot 0 and then moves to
    /// SRVPos as the server. Any other WheelCount moves nobody.
    /// </summary>
    public void Set_Srv_Arange()
    {

        if (teamctrl.WheelCount == 1)
        {
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[0]);

            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[1]);
            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[2]);
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[3]);
            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[4]);
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[5]);


            // Overrides the slot 0 jump just made, making this player the server.
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.SRVPos); 
        }
        else if (teamctrl.WheelCount == 2)
        {
            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[0]);

            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[1]);
            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[2]);
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[3]);
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[4]);
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[5]);

            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.SRVPos); 
        }
        else if (teamctrl.WheelCount == 3)
        {
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[0]);

            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[1]);
            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[2]);
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[3]);
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[4]);
            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[5]);

            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.SRVPos);//Srave player
        }
        else if (teamctrl.WheelCount == 4)
        {
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[0]);

            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[1]);
            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[2]);
            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[3]);
            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[4]);
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[5]);

            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.SRVPos); //Srave player
        }
        else if (teamctrl.WheelCount == 5)
        {
            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[0]);

            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[1]);
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[2]);
            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[3]);
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[4]);
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[5]);

            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.SRVPos); //Srave player
        }
        else if (teamctrl.WheelCount == 6)
        {
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[0]);

            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[1]);
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[2]);
            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[3]);
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[4]);
            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Send_Srv_Pos[5]);

            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.SRVPos); //Srave player
        }

        // Runs whatever WheelCount was, including values that matched no branch.
        MyZone.My_Blk_Place_Ctrl.Reset();
    }

    /// <summary>
    /// Does nothing while this GameObject is inactive in the hierarchy.
    /// </summary>
    public void Set_Srv_Rsv_Arange()
    {
        if (this.gameObject.activeInHierarchy)
        {
            // The int overload excludes the upper bound, so the index falls in 0 to Length-1; an
            // empty array makes the indexing below fail.
            int ZoneIndex = Random.Range(0, MyZone.Resive_Srv_Pos.Length);

            // Child i of the chosen layout is a fixed role's spot, Setter at 0 through Libro at 5.
            teamctrl.MyTeam.Setter.moveCtrl.JumpToPos(MyZone.Resive_Srv_Pos[ZoneIndex].GetChild(0));
            teamctrl.MyTeam.RHiter.moveCtrl.JumpToPos(MyZone.Resive_Srv_Pos[ZoneIndex].GetChild(1));
            teamctrl.MyTeam.SHiter.moveCtrl.JumpToPos(MyZone.Resive_Srv_Pos[ZoneIndex].GetChild(2));
            teamctrl.MyTeam.Lhiter.moveCtrl.JumpToPos(MyZone.Resive_Srv_Pos[ZoneIndex].GetChild(3));
            teamctrl.MyTeam.OHiter.moveCtrl.JumpToPos(MyZone.Resive_Srv_Pos[ZoneIndex].GetChild(4));
            teamctrl.MyTeam.Libro.moveCtrl.JumpToPos(MyZone.Resive_Srv_Pos[ZoneIndex].GetChild(5));

            MyZone.My_Blk_Place_Ctrl.Reset();
        }
    }

    /// <summary>
    /// Uses TeamPlayer list order rather than named roles, sending indices 0 to 4 to Attack[0] to
    /// Attack[4]; a sixth player, if present, is not moved, and Attack[5] is not used here.
    /// </summary>
    public void Attack_Srv_Rsv_Arange()
    {
       
            if (this.gameObject.activeInHierarchy)
            {
                teamctrl.MyTeam.TeamPlayer[0].moveCtrl.MoveTo(MyZone.Attack[0].position, Player_Move.MoveType.Run_Front, true);
                teamctrl.MyTeam.TeamPlayer[1].moveCtrl.MoveTo(MyZone.Attack[1].position, Player_Move.MoveType.Run_Front, true);
                teamctrl.MyTeam.TeamPlayer[2].moveCtrl.MoveTo(MyZone.Attack[2].position, Player_Move.MoveType.Run_Front, true);
                teamctrl.MyTeam.TeamPlayer[3].moveCtrl.MoveTo(MyZone.Attack[3].position, Player_Move.MoveType.Run_Front, true);
                teamctrl.MyTeam.TeamPlayer[4].moveCtrl.MoveTo(MyZone.Attack[4].position, Player_Move.MoveType.Run_Front, true);

                MyZone.My_Blk_Place_Ctrl.Reset();
            }
    }

    /// <summary>
    /// Sends players to the same Send_Srv_Pos slots as a WheelCount 1 serve, but by running. Setter
    /// and Libro are always sent, and each hitter is skipped when it is the current TargetHiter, so
    /// that player is not pulled off its play.
    /// </summary>
    public void InGameDefenceArange()
    {
        if (this.gameObject.activeInHierarchy)
        {

            teamctrl.MyTeam.Setter.moveCtrl.MoveIfNotAction(MyZone.Send_Srv_Pos[0].position, Player_Move.MoveType.Run_Front, true);
            if (teamctrl.MyTeam.RHiter != teamctrl.TargetHiter)
                teamctrl.MyTeam.RHiter.moveCtrl.MoveIfNotAction(MyZone.Send_Srv_Pos[1].position, Player_Move.MoveType.Run_Front, true);
            if (teamctrl.MyTeam.SHiter != teamctrl.TargetHiter)
                teamctrl.MyTeam.SHiter.moveCtrl.MoveIfNotAction(MyZone.Send_Srv_Pos[2].position, Player_Move.MoveType.Run_Front, true);

            if (teamctrl.MyTeam.Lhiter != teamctrl.TargetHiter)
                teamctrl.MyTeam.Lhiter.moveCtrl.MoveIfNotAction(MyZone.Send_Srv_Pos[3].position, Player_Move.MoveType.Run_Front, true);

            if (teamctrl.MyTeam.OHiter != teamctrl.TargetHiter)
                teamctrl.MyTeam.OHiter.moveCtrl.MoveIfNotAction(MyZone.Send_Srv_Pos[4].position, Player_Move.MoveType.Run_Front, true);

            teamctrl.MyTeam.Libro.moveCtrl.MoveIfNotAction(MyZone.Send_Srv_Pos[5].position, Player_Move.MoveType.Run_Front, true);

            MyZone.My_Blk_Place_Ctrl.Reset();
        }
    }

    /// <summary>
    /// realSeter false uses the fixed Setter role, and true uses whichever player the team has made
    /// SetterPlayer.
    /// </summary>
    public void SetterGoCenter(bool realSeter)
    {
        Player_Handler SetterPlay = teamctrl.MyTeam.Setter;
        if (realSeter)
            SetterPlay = teamctrl.SetterPlayer;

        Vector3 TargPos = MyZone.Center.position;
        // Avoids sending the setter onto the receiver's destination. For example, if the
        // receiver's move target is 1.5 units from Center, the setter heads to Center2 instead.
        if (Vector3.Distance(TargPos, teamctrl.ResivePlayer.moveCtrl.Target) < 2f)
            TargPos = MyZone.Center2.position;


        // When the chosen setter is also the receiver, nobody moves.
        if (SetterPlay != teamctrl.ResivePlayer)
            SetterPlay.moveCtrl.MoveIfNotAction(TargPos, Player_Move.MoveType.Run_Front, true);
    }

    /// <summary>
    /// The Setter is not repositioned; it is only idled when not doing an action. The other five
    /// roles go to Attack[1] to Attack[5], and Attack[0] is not used here.
    /// </summary>
    public void InGameAttackArange(bool CheckRSVPlayer)
    {
        if (this.gameObject.activeInHierarchy)
        {
            
            if (!teamctrl.MyTeam.Setter.Play_data.doing_IsAction())
                teamctrl.MyTeam.Setter.IDL();

            // With CheckRSVPlayer true, the current receiver and current setter keep their own
            // moves; with it false, every role is sent regardless.
            if ((teamctrl.MyTeam.RHiter != teamctrl.ResivePlayer && teamctrl.MyTeam.RHiter != teamctrl.SetterPlayer) || !CheckRSVPlayer)
                teamctrl.MyTeam.RHiter.moveCtrl.MoveIfNotAction(MyZone.Attack[1].position, Player_Move.MoveType.Run_Front, true);
            if ((teamctrl.MyTeam.SHiter != teamctrl.ResivePlayer && teamctrl.MyTeam.SHiter != teamctrl.SetterPlayer) || !CheckRSVPlayer)
                teamctrl.MyTeam.SHiter.moveCtrl.MoveIfNotAction(MyZone.Attack[2].position, Player_Move.MoveType.Run_Front, true);

            if ((teamctrl.MyTeam.Lhiter != teamctrl.ResivePlayer && teamctrl.MyTeam.Lhiter != teamctrl.SetterPlayer) || !CheckRSVPlayer)
                teamctrl.MyTeam.Lhiter.moveCtrl.MoveIfNotAction(MyZone.Attack[3].position, Player_Move.MoveType.Run_Front, true);

            if ((teamctrl.MyTeam.OHiter != teamctrl.ResivePlayer && teamctrl.MyTeam.OHiter != teamctrl.SetterPlayer) || !CheckRSVPlayer)
                teamctrl.MyTeam.OHiter.moveCtrl.MoveIfNotAction(MyZone.Attack[4].position, Player_Move.MoveType.Run_Front, true);

            if ((teamctrl.MyTeam.Libro != teamctrl.ResivePlayer && teamctrl.MyTeam.Libro != teamctrl.SetterPlayer) || !CheckRSVPlayer)
                teamctrl.MyTeam.Libro.moveCtrl.MoveIfNotAction(MyZone.Attack[5].position, Player_Move.MoveType.Run_Front, true);

        }
    }

    /// <summary>
    /// CourtA owns negative x and CourtB positive x. The band from -0.1 to 0.1 belongs to neither,
    /// so a point on the centre line returns false for both teams.
    /// </summary>
    public bool InMySide(Vector3 Pos)
    {
        bool InMySidde = false;
        if (teamctrl.MyTeam.MyCourt == PlayCourt.CourtA && Pos.x < -0.1f)
            InMySidde = true;
        else if (teamctrl.MyTeam.MyCourt == PlayCourt.CourtB && Pos.x > 0.1f)
            InMySidde = true;
        return InMySidde;
    }

    /// <summary>
    /// Tests a rectangle 9.2 deep in x and 9.5 wide in z, widened by the balance controller's
    /// ErrorRate on the far, left and right edges but not on the x = 0 side. For example, with
    /// ErrorRate 0.5, CourtA accepts x between -9.7 and 0 and z between -5.25 and 5.25, both bounds
    /// exclusive.
    /// </summary>
    public bool InMyCourt(Vector3 ColPos)
    {
        bool isInCourt = false;
        float ErrorRate = Game_handlr.Ins.GamePlayBalanceCtrl.CourtAroundForResiveRate;
        if (teamctrl.MyTeam.MyCourt == PlayCourt.CourtA)
        {
            if (ColPos.x < 0 && ColPos.x > -9.2f - ErrorRate && ColPos.z > -4.75f - ErrorRate && ColPos.z < 4.75f + ErrorRate)
                isInCourt = true;
        }
        else if (teamctrl.MyTeam.MyCourt == PlayCourt.CourtB)
        {
            if (ColPos.x > 0 && ColPos.x < 9.2f + ErrorRate && ColPos.z > -4.75f - ErrorRate && ColPos.z < 4.75f + ErrorRate)
                isInCourt = true;
        }
        return isInCourt;
    }

    /// <summary>
    /// Slots are ordered right, centre, left. Each blocker defaults to the centre slot, index 1,
    /// and RBloker and LBloker take slots 0 and 2. Because the left check runs second, a player set
    /// as both right and left blocker goes to the left slot.
    /// </summary>
    public void BloackArange()
    {
        if (this.gameObject.activeInHierarchy)
        {
                Vector3[] BlockPoes = new Vector3[3];
                BlockPoes[0] = teamctrl.ArangeCtrl.MyZone.My_Blk_Place_Ctrl.RightPlce.position;
                BlockPoes[1] = teamctrl.ArangeCtrl.MyZone.My_Blk_Place_Ctrl.CenterPlce.position;
                BlockPoes[2] = teamctrl.ArangeCtrl.MyZone.My_Blk_Place_Ctrl.LeftPlce.position;




            for (int i = 0; i < teamctrl.Blokers.Count; i++)
            {
                int BlocIndex = 1;
                if (teamctrl.Blokers[i] == teamctrl.RBloker)
                    BlocIndex = 0;
                if (teamctrl.Blokers[i] == teamctrl.LBloker)
                    BlocIndex = 2;


                Player_Move.MoveType MyBloekMove = Player_Move.MoveType.Run_Front;
                // Blockers within 2 units of x = 0 shuffle sideways; for example, one at x = -1.5
                // uses Run_Side, while one at x = -3 runs forward.
                if (Mathf.Abs(teamctrl.Blokers[i].transform.position.x) < 2f)
                    MyBloekMove = Player_Move.MoveType.Run_Side;



                teamctrl.Blokers[i].moveCtrl.MoveIfNotAction(BlockPoes[BlocIndex], MyBloekMove, true);

            }

        }
    }

    /// <summary>
    /// Left empty; every arrangement happens only when a method above is called.
    /// </summary>
    void Update()
    {
    }
}
