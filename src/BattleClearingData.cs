using UnityEngine;

/// <summary>
/// Per-run result data; GameOver fills the score, distance and gold fields.
/// </summary>
public class BattleClearingData  
{
	public int	HistoryMaxScore;
	public int	Score;					//单局
	public int	Distance;				//单局

	public int	FrontRoll;				//顺
	public int	BackRoll;				//逆
	public int	SpeedUpByRoll;			//加速

	public int		Gold;				
	
	public int		Rank;				//名次
	public int		RankChange = 0;		//排名变化
	/// <summary>
	/// Computed in GameOver from Score, not accumulated during play.
	/// </summary>
	public int		RewardGold = 0;		//本次获得的金币

	public int		KillMonsterCount	=0;		//击杀怪物数量
	public bool		KillTheBoss		= false;//存活状态
	public float	KillTheBossTime = 0f;		//达成时间

	public bool		isArrive		= false;//是否到达目的地
	public float	ArriveTime		= 0;	//到达时间

	public int		RubyCount;				//本局收集红宝石
}
