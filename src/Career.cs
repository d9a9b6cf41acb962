/*
 * Plain value struct of integer counters and records, all zero by default. Because it is a struct,
 * assignment copies it, so changing a copy never updates the stored original.
 */
using UnityEngine;

public struct Career
{
    public int AllMileage;
    public int ArenaMileage;
    public int PropMileage;
    public int SingleArenaHighScore;
    public int SinglePropHighScore; 
    public int PassStar;
    public int GetDollars;
    public int ChangeDressCount;
    public int ChangeColorCount;
    public int GetChampionCount;
    public int ArenaHighIntegral;
    public int MaxSeasonRank;
    public int ArenaCount;
    public int ArenaChampionCount;
    public int PropCount;
    public int PropChampionCount;
    public int UsePropCount;
    public int DamageCount;
}
