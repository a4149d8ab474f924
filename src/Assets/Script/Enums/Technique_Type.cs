/*
 * Lists nine technique types, zero to eight; this P_SRV is separate from Situation.P_SRV.
 */
using UnityEngine;

public enum Technique_Type
{
	P_SRV,
	SRV,
	Idl,
	Move,
	PAS,
	RSV,
	SPK,
	BLK,
	MoveBloker
	
}
