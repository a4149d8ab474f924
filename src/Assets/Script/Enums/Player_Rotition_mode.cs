/*
 * Lists eight rotation modes; none is zero, so an unset field reads none.
 */
using UnityEngine;

public enum Player_Rotition_mode
{
	none,
	FollowBall,
	lookForward,
	Center,
	Side,
	TargetMove,
	Ball_landing_location,
	ActionManagerAngle
	
}
