/*
 * Declares a one-member enumeration; Global holds the underlying value zero.
 */
using UnityEngine;

public enum AchivmentType
{
	Global
	}
