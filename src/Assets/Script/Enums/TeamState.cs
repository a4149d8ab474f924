/*
 * Declares five enumerations: team state, team action, court, team name and player post.
 */
using UnityEngine;

public enum TeamState
{
	
	Attaking,
	Defencing,
	Service,
	Resive_Service,
	
}


public enum TeamState_Action
{
	JumpServicing ,
	WaveServicing,
	P_Servicing,
	Wait_To_Resive_Servicing,
	Resiveing,
	Passing,
	Spaking,
	Bloking,
	Subing,
	TimeOut,
	CutSen,
	SelBloker


}


public enum PlayCourt{
	CourtA,
	CourtB
}


public enum TeamName
{
	HomeTeam = 0,	
	AwayTeam  = 1,
}

public enum PlayerPost  {
	S=0,
	WS=1,
	MB=2,
	L=3,
	OS=4,
    /// <summary>
    /// A default PlayerPost is S, value zero, not None.
    /// </summary>
    None=5,
			
}
