/*
 * Enumerates thirty game situations, implicitly numbered zero through twenty-nine.
 */
using UnityEngine;

public enum Situation
{
	
	GOD,
	Hello,
    frendlyHello,
	StartGame,
	StartSet,
	EndSet,
	By,
	OUT,
	IN,
	fail,
	P_SRV,
	Send_SRV,
	Out_SRV,
	In_SRV,
	Bad_RSV,
	Good_RSV,
	True_RSV,
	
	/// <summary>
	/// Blank lines leave no gap here: Good_Pass takes value seventeen.
	/// </summary>
	Good_Pass,
	Pass,
	Low_Pass,
	Payp_Pass,
	Side_Pass,
	Speed_pass,
	SPK,
	Good_SPK,
	Jakhali_Spk,
	Slow_SPK,
	Fast_SPk,
	BLK,
	Good_Blk,
	
	
	
	}
