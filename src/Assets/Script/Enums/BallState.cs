/*
 * Declares six ball states, implicitly numbered zero through five in declaration order.
 */
using UnityEngine;
public enum BallState
{
	Psrv,
	InGame,
	OutGame ,
	Out ,
	PithA,
	PithB
	
	
	
	}
