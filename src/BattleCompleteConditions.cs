/*
 * Reads the current scene's map data into three win conditions, answers time-limit and map-kind
 * queries from them, and lets gameplay callbacks end the battle through BattleFieldManager. Begin
 * must run before any query, because every query reads _theConditions[0]; BattleFieldManager's
 * CompleteCondition property calls it on first access. Only the first condition drives the time
 * limit and the endless check.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleCompleteConditions 
{


	private  struct StrCondition
	{
		public enConditionType  type;
		public int				num;
	}

	/// <summary>
	/// Values are cast straight from the map data's integer fields, so these numbers must match the
	/// table.
	/// </summary>
	private enum enConditionType
	{
		NoCondition				= -1,
		KillTheBoss				= 0,
		KillTheBossLimitByTime  = 1,
		Arrive					= 2,
		ArriveLimitByTime		= 3,
		KillMonsterLimitByCount = 4,
		GetScoreLimitByCount	= 5,
		GetRudyLimitByCount		= 6,
	}



	//MapData 的所有信息均来自与此
	MapData						_mapData;
	List<StrCondition>			_theConditions;


	public void Begin()
	{
		GameMode theSceneType = CInstance<BattleFieldManager>.GetInstance().GetGameMode();
		GameLog.Log("SceneID " + CInstance<DataManager>.GetInstance().SceneID + "SceneType  " + theSceneType);
		_mapData = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);	


		_theConditions = new List<StrCondition>();

		StrCondition cond1 = new StrCondition();
		cond1.type = (enConditionType)_mapData.requireType1;
		cond1.num	= _mapData.requireTypeNum1;
		// Only the first condition is scaled. A configured 3 becomes 180, the value that
		// Callback_TimeUpdate compares game time against and that GetLimitTime returns. Conditions
		// 2 and 3 keep their raw numbers.
		if( cond1.type == enConditionType.KillTheBossLimitByTime ||
			cond1.type == enConditionType.ArriveLimitByTime)
        {
			cond1.num *= 60;
		}


		StrCondition cond2 = new StrCondition();
		cond2.type	= (enConditionType)_mapData.requireType2;
		cond2.num	= _mapData.requireTypeNum2;

		StrCondition cond3 = new StrCondition();
		cond3.type	= (enConditionType)_mapData.requireType3;
		cond3.num	= _mapData.requireTypeNum3;


		_theConditions.Add (cond1);
		_theConditions.Add (cond2);
		_theConditions.Add (cond3);
	}

	// boss 达成条件
	public void Callback_KillTheBoss()
	{
		float currentTime = CInstance<BattleFieldManager>.GetInstance().MainUI.CurrentGemeTime;
		CInstance<BattleFieldManager>.GetInstance().GameOver(DeathReason.WIN, 1f, true);
	}



	// 到达终点条件
	public void Callback_ArriveTheEnd()
	{
		float currentTime = CInstance<BattleFieldManager>.GetInstance().MainUI.CurrentGemeTime;
		CInstance<BattleFieldManager>.GetInstance().GameOver(DeathReason.WIN, 1f, true);
		CInstance<BattleFieldManager>.GetInstance().SetEnd();
		CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().AddForceByFinal();
	}

	public void Callback_KillTheEnemy()
	{
		// The count is kept on the shared clearing data, but the game-over sequence later replaces
		// it with the task data's kill total.
		CInstance<BattleFieldManager>.GetInstance().ClearingData.KillMonsterCount ++;
	}

	// 关卡时间限制更新计时
	public void Callback_TimeUpdate( float currentTime )
	{
		// 游戏关卡结束条件中包含限制时间的情况
		if( _theConditions[0].type == enConditionType.KillTheBossLimitByTime ||
			_theConditions[0].type == enConditionType.ArriveLimitByTime)
		{
			// The test is strictly greater, so a 180 limit ends the battle on the first update
			// past 180. Repeat calls do nothing once the game is over.
			if( currentTime > _theConditions[0].num)
			{
				CInstance<BattleFieldManager>.GetInstance().GameOver(DeathReason.TIME, false);
			}
		}
	}

	public bool HasTimeLimit()
	{
		if( _theConditions[0].type == enConditionType.KillTheBossLimitByTime ||
			_theConditions[0].type == enConditionType.ArriveLimitByTime)
			return true;

		return false;

	}
	public float GetLimitTime()
	{
		return _theConditions[0].num;
	}

	public bool isEndlessMap
	{
		get{
			// Any first condition other than the two arrival kinds, including NoCondition and the
			// boss kinds, counts as an endless map.
			if( _theConditions[0].type == enConditionType.Arrive ||
				_theConditions[0].type == enConditionType.ArriveLimitByTime)
			{
				return false;
			}
			
			return true;
		}
	}
}
