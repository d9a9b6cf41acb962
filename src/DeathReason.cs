/*
 * Codes numbered from zero, so an unset field of this type holds NOON.
 */
using UnityEngine;

public enum DeathReason
{
	NOON = 0,
	HP,
	ENERGY,
	OVER_TURNED,
	TIME,
	WIN,
	EXIT,
	KILL
}
