/*
 * Singleton that sets up and tears down one battle. It loads the mode config, win conditions,
 * robot, terrain, boss and background assets, then hands out terrain prefabs, targets and scene
 * layers during play, and runs the game-over sequence. LoadBattlePrefabsAndConfig must run first
 * in each battle, since it clears the previous clearing data, conditions and boss prefab, rebuilds
 * the battleConfig that later loads read, and resets IsGameOver. Game over runs as a coroutine
 * that acts once per battle, fills ClearingData, pays the gold reward and picks the next game
 * state by mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class BattleFieldManager : CInstance<BattleFieldManager>
{
	public delegate void	ChangeStarState ();
	
	public ChangeStarState	ChangeStarStateEvent;

	//以下为初始化过后为数据
	public GameSceneStart battleEnterActivity;
	
	public MainCameraControl	MainCamera;
	public TerrainCreateControl	TerrainCreateCtrl;

	// 地图数据
	Dictionary< int, List<GameObject>> TerrainPrefabsDic;
    GameObject									BossTerrainPrefab;		// boss地图
	int											TerrainPrefabsDicSize;

	GameObject									BossPrefab;				// boss车体
	GameObject									BackGroundPrefab;		// 背景
	GameObject                                  WeatherPrefab;          // 天气预报
	AudioClip                                   BackGroundMusicPrefab;		// 背景音乐





	public PlayerControl	PlayerCtr;				//用于重生后，方便进入PlayerEnterReborn
	public CarBase		PlayerCar;

	public UIBattleFieldMain	MainUI;
	public List<CarBase>		RobotList						= new List<CarBase>();
	public RobotCreate			RobotControl;
	public BattleClearingData	ClearingData;
	Transform					EffectLayer;
	Transform					FollowCameraLayer;
	Transform					WeatherLayer;

	[HideInInspector]
	public bool					GunsightIsLock;
	public CarBase				GunsightTarget;
	[HideInInspector]
	public DrawBulletPath		DBP;

	/// <summary>
	/// Built lazily, so the conditions read the SceneID current at first access; ClearAllData nulls
	/// the field so the next battle rebuilds them.
	/// </summary>
	public BattleCompleteConditions CompleteCondition
	{
		get
		{
			if( _completeCondition == null )
			{
				_completeCondition = new BattleCompleteConditions();
				_completeCondition.Begin();
			}

			return _completeCondition;
		}
	}
	BattleCompleteConditions									_completeCondition;



	//是否结束打关方式进入结束动作
	bool								_levelEnd;

	public bool LevelEnd
	{
		get 
		{
			return _levelEnd;
		}
	}
	public float						FinalDistance;


	public BattleConfig					battleConfig;

	bool IsGameOver;
	


	
	public void Update()
	{
	}


	//载入游戏配置，在各代码中不要再使用C实例载入，避免生成多个琐碎的对象
	//[4]在这里载入场景中的prefab。
	public void LoadBattlePrefabsAndConfig()
	{
		//open settings music or not
		CInstance<MusicManager>.GetInstance().OpenMusic();

		// Order matters. The mode config and the cleared state come first, and InitLevelData
		// refreshes the boss list. _LoadGameConfig must come before the terrain, background, boss
		// and robot loads, because they all read battleConfig. BeginLoad is called last, after
		// every Load request has been issued.
		LoadGameMode ();

		ClearAllData();

		InitLevelData();
		_LoadGameConfig();
		// Restarts at the first boss, so GetBossData and BossLoopCount begin from zero.
		MapBossIndex = 0;
		// 加载技能资源
		CInstance<BattleSkillManager>.GetInstance().LoadSkillPrefabs();
		
		_LoadPublicRes();
		


        _LoadTerrainPrefabs();
        _LoadBackGroundPrefabs();
        GetBossPrefab();
        

		IsGameOver = false;
		CInstance<MusicManager>.GetInstance().OpenMusicSetting();

		AssetTool.Instance.BeginLoad();
	}
	//获取Boss父对象预设；

	public GameObject GetBossPrefab()
    {
        // Loads only when nothing is cached; ClearAllData and NextBossPrefabLoad null the cache to
        // force a fresh load.
        if (BossPrefab == null)
        {
             string bossPath = battleConfig.GetBossPath();
            BossPrefab = AssetTool.LoadByPath(bossPath) as GameObject;
        }
        else
        {
            Debug.Log("Load Boss: " + battleConfig.GetBossPath());
        }
            return BossPrefab;
	}

	// 下一个boss
	public void NextBossPrefabLoad()
	{
   
        // The index wraps through MapBossList in GetBossData and counts completed passes in
        // BossLoopCount.
        MapBossIndex++;	
        BossPrefab = null;
        GetBossPrefab();
	}
    List<MapLoader> mapLoaderCache;

	private void _LoadTerrainPrefabs()
	{
		//初始化
		TerrainPrefabsDicSize = 0;
		TerrainPrefabsDic = new Dictionary<int, List<GameObject>>();
        mapLoaderCache=new List<MapLoader>();
        
		
		if (CompleteCondition.isEndlessMap)
		{
            
            string path = battleConfig.TerrainPath;
			// Endless maps use a single loader under key 1 that reads Level01, so this loop runs
			// once.
			TerrainPrefabsDicSize = 1;
			for(int i = 1; i <= TerrainPrefabsDicSize;i ++)
			{
                MapLoader mapLoader = new MapLoader();
                mapLoaderCache.Add(mapLoader);

				string gpPath = (path + "Level" + i.ToString("00") +"/");
				int mapGroupCount = GameData.GetInstance().MapPaths[ CInstance<DataManager>.GetInstance().SceneID];	
                // With a group count of 3, this sets MapGroup_01 through MapGroup_03 under
                // Level01, in order.
                for (int j = 1; j < mapGroupCount +1; j++)
				{
					string finalPath = gpPath + "MapGroup_"+ j.ToString("00");
					mapLoader.addPath = finalPath;
				}
                mapLoader.Begin(ref TerrainPrefabsDic, i, mapGroupCount, _mapLoaderCallback);
                
			}
            string bossMappath = path + "Level01/MapGroup_Boss";
            Debug.LogWarning("载入地图:  " + bossMappath);
            // The boss segment is loaded separately and only for endless maps; GetBossTerrain
            // returns null until this callback runs.
            AssetTool.Instance.Load(bossMappath, (UnityEngine.Object go) =>
            {
                BossTerrainPrefab = go as GameObject;
            });
            
        }
        else
        {

            
            MapLoader mapLoader = new MapLoader();
            mapLoaderCache.Add(mapLoader);
            string path = battleConfig.TerrainPath;
			// 公里数区块	// 卡车线
			int mapGroupCount = GameData.GetInstance().MapPaths[ CInstance<DataManager>.GetInstance().SceneID];
			for(int i = 1; i < mapGroupCount + 1;i ++)
			{				
				string gpPath = (path + "Level01/MapGroup_"+ i.ToString("00"));
                mapLoader.addPath = gpPath;			
			}
            // Non-endless maps set the numbered groups and then the End group. A count of 3 gives
            // four paths (01, 02, 03 and End), matching the mapGroupCount+1 passed to Begin.
            mapLoader.addPath = (path + "Level01/MapGroup_" + "End");
			
            mapLoader.Begin(ref TerrainPrefabsDic, 1, mapGroupCount+1, _mapLoaderCallback);
        }
	}

    /// <summary>
    /// Each loader reports back when it is done; the cache is dropped to null once the last one has
    /// finished.
    /// </summary>
    void _mapLoaderCallback(MapLoader loader)
    {
		Debug.Log("地图加载完毕移出MapLoader");
        mapLoaderCache.Remove(loader);
        if (mapLoaderCache.Count==0)
        {
            mapLoaderCache = null;
        }
    }
    public GameObject GetRandomTerrainPrefab(int LockIndex= -1)
    {
		// While a boss fight runs, every request gets the boss terrain, whatever LockIndex says.
		if (MainUI.IsBossRuning())
		{
			return GetBossTerrain();
		}
        List<GameObject> prefabs = new List<GameObject>();

        if (CompleteCondition.isEndlessMap)
        {
            int index = 0;
            if (TerrainPrefabsDic.ContainsKey(index))
            {
                prefabs = TerrainPrefabsDic[index];
            }
            else
            {
                // Key 0 is tried first; otherwise the lookup uses TerrainPrefabsDicSize, which
                // _LoadTerrainPrefabs sets to 1.
                prefabs = TerrainPrefabsDic[TerrainPrefabsDicSize];
            }
        }
        else
        {
            prefabs = TerrainPrefabsDic[1];
        }


        int randomIndex = 0;

        if (CompleteCondition.isEndlessMap)
        {
            // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can
            // be picked. Non-endless maps stay at index 0 unless a LockIndex is given.
            randomIndex = UnityEngine.Random.Range(0, prefabs.Count);
        }

        // A non-negative LockIndex overrides the random pick in both modes.
        if (LockIndex >= 0)
        {
            randomIndex = LockIndex;
        }

        return prefabs[randomIndex];

    }


	public List<GameObject> GetDISTANCEGAMETYPETerrains()
	{
		 return TerrainPrefabsDic[ 1 ];
	}



	public GameObject GetBossTerrain()
	{
		return BossTerrainPrefab;
	}

	private void _LoadBackGroundPrefabs()
	{       
		AssetTool.Instance.Load(battleConfig.BackGroundPath, (UnityEngine.Object go) =>{
			BackGroundPrefab = go as GameObject; 
		});
        AssetTool.Instance.Load(battleConfig.BackgroundMusicPath, (UnityEngine.Object go) =>{
			BackGroundMusicPrefab = go as AudioClip; 
		});
        AssetTool.Instance.Load(battleConfig.WeatherEffectPath, (UnityEngine.Object go) =>{
			WeatherPrefab = go as GameObject; 
		});
	}
	
	
	//[5]在游戏开始时生成游戏背景天气，由battleController的PlayerEnter调入
	public void CreateBackGround(Transform ParentTransform)
	{
		// Each prefab is instantiated only if its load has completed; a missing one is skipped.
		if(BackGroundPrefab != null)
		{
			GameObject backgroundBuNewed = GameObject.Instantiate( BackGroundPrefab );
			backgroundBuNewed.transform.parent = ParentTransform;
		}	
        if (WeatherPrefab != null)
        {
            GameObject WeatherPrefabBuNewed = GameObject.Instantiate(WeatherPrefab);

            WeatherPrefabBuNewed.transform.parent = GetWeatherLayer();
            // Copying the prefab's local position keeps its authored offset under the camera's
            // weather layer.
            WeatherPrefabBuNewed.transform.localPosition = WeatherPrefab.transform.localPosition;
        }
	}
	
	
	

    public void PlayBackGroundMusic(AudioClip music = null)
	{
        // A null argument falls back to the clip loaded from battleConfig.BackgroundMusicPath.
        if (music == null)
        {
            CInstance<MusicManager>.GetInstance().PlayMusic(BackGroundMusicPrefab);
        }
        else
        {
            CInstance<MusicManager>.GetInstance().PlayMusic(music);
        }
	}
	public void PlaySound( AudioClip sound)
	{
		if(sound)
		{
			CInstance<MusicManager>.GetInstance().PlaySound(sound);
		}
	}

	// 游戏主控制播放音乐的类MusicManager
	public void ChangeMusicState(bool isPause, bool isClear = false)
	{
		CInstance<MusicManager>.GetInstance().ChangeMusicState(isPause);
		// Pauses or resumes both MusicManager and GameMusic through ChangeAllMusic; isClear is
		// passed only to GameMusic.
		GameMusic.Instance.ChangeAllMusic(isPause, isClear);
		return;
	}


	/// <summary>
	/// 加载需求资限定条件
	/// </summary>
	private void _LoadPublicRes()
	{
		int sceneID = this.battleConfig.SceneId;

		// 防止相同的车被加载多次
		List<int>	loadIndex = new List<int>();

		// 添加怪物
		RobotOfMapConfig mapData = NativeDataOfBattle.GetInstance().MapForRobotData.MapDic[sceneID];
		for(int i = 0; i < mapData.RobotList.Count;++i )
		{
			for (int j = 0; j < mapData.RobotList[i].Count; j++)
			{
				// The robot id is the y component of each spawn entry, cast to int.
				int robotid = (int)mapData.RobotList[i][j].y;
				if (loadIndex.Contains(robotid) == false)
				{
					RobotConfig robotconfig = NativeDataOfBattle.GetInstance().RobotData.GetRobotById(robotid);
					if (robotconfig != null)
					{
						// The load is issued ahead of use, and the result is not kept here.
						AssetTool.Instance.Load(robotconfig.PrefabPath, (UnityEngine.Object go) =>
						{
						});
						
					}
					// The id is recorded even when no config exists, so an unknown id is looked up
					// only once.
					loadIndex.Add(robotid);
				}
			}
			

		}

		// 车体摧毁预设
		AssetTool.Instance.Load("Prefabs/Players/CarDie/Car1/Car01Destory", (UnityEngine.Object go) =>
		{
		});
		AssetTool.Instance.Load("Prefabs/Players/CarDie/Car2/Car02Destory", (UnityEngine.Object go) =>
		{
		});
		AssetTool.Instance.Load("Prefabs/Players/CarDie/Car3/Car03Destory", (UnityEngine.Object go) =>
		{
		});

		// 特效材质
		AssetTool.Instance.Load("Effect/GZtietu/PNG_tietu/Materials/lvse_quanquan", (UnityEngine.Object go) =>
		{
		});
		AssetTool.Instance.Load("Effect/GZtietu/PNG_tietu/Materials/shenghua1", (UnityEngine.Object go) =>
		{
		});
		AssetTool.Instance.Load("Effect/GZtietu/PNG_tietu/Materials/Fireball", (UnityEngine.Object go) =>
		{
		});
	}





	//生成游戏配置，统一在BattleFieldManager运行此方法，以防调用时生成多个MapData对象。
	private void _LoadGameConfig()
	{
		if (battleConfig != null)
		{
			battleConfig = null;
		}
		// Built from the car and role data currently set for play; the terrain, background, boss
		// paths and scene id used later all come from this object.
		battleConfig  = new BattleConfig( GameData.GetInstance().NewCarData.GetOnPlayData() , GameData.GetInstance().NewRoleData.GetOnPlayData());
	}

	public void AddRobot(CarBase robot)
	{
		RobotList.Add(robot);
	}
	
	public void RemoveRobot(CarBase robot)
	{
		RobotList.Remove(robot);
	}

	//被时间堵住长达10S，执行全部自杀命令
	public void KillAllRobot()
	{
		// Searches every CarBase under the player's parent, not RobotList, and kills only
		// Participant cars, with reason HP.
		CarBase[] cars = PlayerCar.transform.parent.GetComponentsInChildren<CarBase>();
		for (int i = 0; i < cars.Length; i++)
		{
			if (cars[i].GetCarControlType() == DefineEnum.CarControlType.Participant)
			{
				cars[i].ToDie( 0, DeathReason.HP);
			}
		}
	}





	public CarBase GetClosetTarget(int selfLayer)
	{
		CarBase ClosetTarget		= null;

		if (selfLayer == LayerMask.NameToLayer(DefineLayerName.PlayerLayerName))
		{
			// The starting distance acts as a ceiling: robots farther than 999999 are never
			// chosen, and with none in range the result is null.
			float ClosetTargetDistance	= 999999;

			for (int i = 0; i < RobotList.Count; i++)
			{
				if (RobotList[i] == null)
				{
					continue;
				}

				float ds = Vector3.Distance( this.PlayerCar.transform.position, RobotList[i].transform.position);

				if (ds < ClosetTargetDistance)
				{
					ClosetTargetDistance	= ds;
					ClosetTarget			= RobotList[i];
				}
			}
		}
		else
		{
			// Any caller not on the player layer targets the player car.
			ClosetTarget = PlayerCar;
		}


		return ClosetTarget;
	}



	//[4]//载入游戏时，设置并重新置零，每次开始游戏都执行一遍
	public void InitLevelData()
	{
		this._levelEnd = false;
		this.FinalDistance = 5f;
		CInstance<ItemManager>.GetInstance().Clear();
		// The boss list is refreshed only in endless mode; in other modes MapBossList keeps
		// whatever it held before.
		if( IsEndLessType )
		{
			MapBossList = CInstance<DataManager>.GetInstance().read.GetMapBossDataByID(CInstance<DataManager>.GetInstance().SceneID);
		}

	}
	
	public void InitClearingData()
	{
		ClearingData = new BattleClearingData();
	}
	
	
	public bool IsEndLessType
	{
		get
		{
			if (GetGameMode() == GameMode.ENDLESS_MODE)
			{
				return true;
			}
			
			return false;
		}
	}
	
	//外部模块获取BattleClearingData一律调用此方法
	public BattleClearingData GetClearingData()
	{
		// Created on demand, so after ClearAllData a fresh record appears on the first read.
		if (ClearingData == null)
		{
			this.InitClearingData();
		}
		return ClearingData;
	}



	private void ClearAllData()
	{
		ClearingData				= null;
		_completeCondition = null;

		BossPrefab				=null;
	}







	// 引导
	public bool IsGuidance()
	{
		return false;
	}
		
	
	//<summary>
	//爆点区是最后审判的开始，读秒小于决定是否决定关卡结束。
	//</summary>
	public void SetEnd()
	{
		this._levelEnd = true;
		this.MainCamera.SetStopOfEnd();
		this.PlayerCar.StopSpecialMove();
	}

	//游戏退出或被淘汰，暂停生成。
	public void GameOver(DeathReason reason, bool isFinish = false)
	{
		// A call such as GameOver(reason, true) binds here and forwards with no delay.
		GameOver (reason, 0.0f, isFinish);
	}

	public void GameOver(DeathReason reason, float delay = 0,bool isFinish = false)
	{
		// Robot spawning is disabled on every call, even when the coroutine then does nothing
		// because the game is already over.
		RobotControl.enabled = false;
		StartCoroutine (coGameOver (reason, delay, isFinish));
	}

	private IEnumerator coGameOver(DeathReason reason, float delay,bool isFinish)
	{
		// This guard makes the sequence run once per battle; only LoadBattlePrefabsAndConfig
		// resets IsGameOver.
		if (! IsGameOver)
		{
			IsGameOver = true;
			// Realtime waits ignore Time.timeScale, so the delay still elapses when timeScale is
			// 0.
			yield return new WaitForSecondsRealtime (delay);

			float yieldTime1 = 0, yieldTime2 = 0;

			switch (reason)
			{
			case DeathReason.NOON:
				break;
				
			// Each defeat reason kills the player car with reason TIME; both surrounding waits are
			// zero.
			case DeathReason.HP:
				yield return new WaitForSecondsRealtime (yieldTime1);
				this.PlayerCar.ToDie( 0, DeathReason.TIME );
				yield return new WaitForSecondsRealtime (yieldTime2);
				break;
				
			case DeathReason.ENERGY:
				yield return new WaitForSecondsRealtime (yieldTime1);
				this.PlayerCar.ToDie( 0, DeathReason.TIME );
				yield return new WaitForSecondsRealtime (yieldTime2);
				break;
				
			case DeathReason.OVER_TURNED:
				yield return new WaitForSecondsRealtime (yieldTime1);
				this.PlayerCar.ToDie( 0, DeathReason.TIME );
				yield return new WaitForSecondsRealtime (yieldTime2);
				break;
			case DeathReason.TIME:
				yield return new WaitForSecondsRealtime (yieldTime1);
				this.PlayerCar.ToDie( 0, DeathReason.TIME );
				yield return new WaitForSecondsRealtime (yieldTime2);
				break;
				
			case DeathReason.WIN:
				break ;
				
			case DeathReason.EXIT:
				break ;
			}
			
			Debug.Log("GameOver Reason :"+ reason);


			// Results are recorded for a finished level, or for any endless run, win or lose.
			if( isFinish || GetGameMode() == GameMode.ENDLESS_MODE )
			{
				this.GetClearingData();
				ClearingData.Distance = MainUI.getDistance();
				ClearingData.Score =  MainUI.GetScore();
				GameLog.Log("OVER Score is " + ClearingData.Score + " on Time: " + Time.frameCount);
				ClearingData.HistoryMaxScore = CInstance<DataManager>.GetInstance().GetScoreBySceneID( battleConfig.SceneId );
				// 获取金币奖励
				ClearingData.RewardGold = (int)(Mathf.Pow( ClearingData.Score/2f, 0.5f) * (1+CInstance<ItemManager>.GetInstance().goldAddition));
				// Replaces the count that Callback_KillTheEnemy builds up with the task data's
				// kill total.
				ClearingData.KillMonsterCount = GameData.GetInstance().TaskData.Kills;
				GameData.GetInstance().AddMoney( ClearingData.RewardGold);
			}


			CInstance<MusicManager>.GetInstance().StopMusic();
			this.PlayerCar.ChangeMainDisplay(false);
			this.PlayerCar.gameObject.SetActive(false);
			MainUI.GameOver();
			
			FnishData( isFinish );
			CInstance<PrefabRetrieveManager>.GetInstance ().Destroy ();
			CInstance<MusicManager>.GetInstance().DestroyOtherPlayersCache();

			// Unfinished challenge or distance runs go to the final state and endless runs go to
			// the clearing screen. Everything else, including finished runs, gets the pass-finish
			// panel.
			if ((GetGameMode() == GameMode.CHALLENGE_MODE
			    || GetGameMode() == GameMode.DISTANCE_MODE) && !isFinish)
			{
				CInstance<GameManager>.GetInstance ().AddGameState(GameState.EGameStateFinal);
			}
			// 无尽模式结束弹出结算界面
			else if ( GetGameMode() == GameMode.ENDLESS_MODE)
			{
				CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateBattleClearing);
			}
			else
			{
				AddPassLess();
			}
			
			RobotList.Clear();
		}

	}

	void AddPassLess()
	{
		GameObject ownerNode = CInstance<GameManager>.GetInstance()._panelSecond;
		
		NGUITools.AddChild (ownerNode, AssetTool.LoadByPath("Prefabs/UI/PassFinishUI") as GameObject);
	}

	void FnishData( bool isFinish )
	{
		// 无尽模式
		if ( GetGameMode() == GameMode.ENDLESS_MODE )
		{
			// Endless runs are always reported as an endless failure, whatever isFinish holds.
			GameData.GetInstance().TaskData.EndLessFail();
			return;
		}
		
		if (isFinish)
		{
			GameData.GetInstance().TaskData.LevelPlaySucces();
		}
		else
		{
			GameData.GetInstance().TaskData.LevelFail();
		}
	}
	
	
	private void GameOverEffect(string effectName)
	{
		MainCamera.Shake (2f, 1f);
	}

    GameModeConfig gameModeConfig;

	public GameModeConfig GetGameModeConfig()
	{
		return gameModeConfig;
	}

	public GameMode GetGameMode()
	{
		return CInstance<DataManager>.GetInstance().mode;
	}

	private void LoadGameMode()
	{
        switch (CInstance<DataManager>.GetInstance().mode)
        {
            case GameMode.ENDLESS_MODE:
                gameModeConfig = CInstance<GameManager>.GetInstance().GetConfig().EndlessModeConfig;
                break;
            case GameMode.CHALLENGE_MODE:
                gameModeConfig = CInstance<GameManager>.GetInstance().GetConfig().ChallengeModeConfig;
                break;
            case GameMode.DISTANCE_MODE:
                gameModeConfig = CInstance<GameManager>.GetInstance().GetConfig().DistanceModeConfig;
                break;
            // Modes not listed above leave gameModeConfig as it was.
            default:
                break;
        }
    }
	
	public bool IsOver()
	{
		return IsGameOver;
	}
    public List<MapBossData> MapBossList;
    public int MapBossIndex;
    public bool hasBoss()
    {

        return MapBossList.Count > 0 ? true : false;
    }

    public MapBossData GetBossData()
    {
        // The index wraps: with 3 bosses, a MapBossIndex of 4 selects entry 1.
        int i = MapBossIndex % MapBossList.Count;
        return MapBossList[i];
    }

    public int BossLoopCount()
    {
        if (MapBossList.Count == 0)
        {
            return 0;
        }
        // Integer division counts completed passes: 3 bosses and an index of 7 give 2.
        return MapBossIndex / MapBossList.Count;
    }

    public Transform GetEffectLayer()
    {
        if (EffectLayer == null)
        {
            GameObject target = GameObject.Find("GameScene/EffectLayer");
            if (target != null)
            {
                EffectLayer = target.transform;
            }
            else
            {
                // Falls back to a new empty root object, so callers always get a transform to
                // parent effects to.
                EffectLayer = new GameObject().transform;
            }
        }

        return EffectLayer;
    }

    public Transform GetFollowCameraLayer()
    {
        if (FollowCameraLayer == null)
        {

			GameObject target = GameObject.Find("GameScene/CameraFollowLayer");
            if (target != null)
            {
				FollowCameraLayer = target.transform;
            }
        }
		// Unlike the effect layer, there is no fallback, so this is null when the path is absent.
		return FollowCameraLayer;

    }

    public Transform GetWeatherLayer()
    {
        if (WeatherLayer == null)
        {

            GameObject target = GameObject.Find("GameScene/Main Camera/WeatherLayer");
            if (target != null)
            {
                WeatherLayer = target.transform;
            }
        }

		// The layer is reassigned on every call, not only when the object is first found.
		WeatherLayer.gameObject.layer = DefineLayerName.GetEffectLayer();
		
        return WeatherLayer;

    }
}
