/*
 * Holds one public maximum-distance value and has an empty constructor.
 */
using UnityEngine;


public class BattleLevelData
{
	public float MaxDistance;

	public BattleLevelData()
	{
	}
	
}
