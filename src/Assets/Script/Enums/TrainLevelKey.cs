/*
 * Declares eight training keys, zero through seven; commas on separate lines change nothing.
 */
using UnityEngine;
public enum	TrainLevelKey
{
	PAS_TR
	,
	SRV_TR
	,
	SPK_TR
	,
	BLK_TR
	,
	RSV_TR
	,
	Level_UP
	,
	END_TRAINING,
	TAKE_REWARD_TRAINING
	
}
