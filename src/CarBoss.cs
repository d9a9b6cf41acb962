/*
 * Drives a boss car that waits ahead of the player, then keeps a changing x gap in front of them,
 * fires its weapons in charged waves, drops pickups on a random timer and reports its death to the
 * battle manager. Init places the boss and caches the player car. Update stays idle until that car
 * is known. It then raises warnings and starts the AI once the gap falls under the far bound,
 * after which each frame runs movement and firing. Firing is split between _FireUpdate, which
 * picks a ready weapon and schedules DOFire after its charge time, and DOFire, which shoots and
 * clears the shared pending-weapon slot.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;

public class CarBoss : CarBase
{
	[Header("与玩家保持的距离范围")]
	public Vector2 DistanceWithPlayerRandom = new Vector2(16, 18);    //与玩家保持的距离范围
	private CarBase PlayerCar;
	public float MaxHp = 10000; 	//最大血量

	/// <summary>
	/// One attack wave's settings. FireFrequencyCount only advances while no charge is pending and
	/// the shared cooldown is over, so the real time between waves can exceed FireFrequency.
	/// </summary>
	[System.Serializable]
	public class _BossAttackStr
	{
		[Header("武器预制体")]
		public WeaponBase Weapon;  //武器预制体
		[Header("该把武器开火间隔")]
		public float FireFrequency;   //该把武器开火间隔
		[Header("蓄力延迟")]
		public float ChargeTime;		//蓄力延迟
		[Header("每波发射次数")]
		public int OnceCount;			//每波发射次数
		/// <summary>
		/// _InitWeapon copies this into the weapon config as its shot frequency.
		/// </summary>
		[Header("一波之内子弹间隔")]
		public float FrequencyOnce;		//一波之内子弹间隔
		[HideInInspector]
		public float FireFrequencyCount;		//当前间隔计时

		[Header("攻击力")]
		public float Attack;		//攻击力

		[Header("攻击动画名称")]
		public DefineEnum.AnimatorStateType AniState;

		[Header("蓄力特效")]
		public GameObject ChargeEffect;
		[Header("开火特效")]
		public GameObject AttackEffect;
		[Header("开火特效 相对于武器节点的位置")]
		public Vector3 AttackEffectPos;
		
	}
	public List<_BossAttackStr> WeaponAttackList;	//Boss所拥有的武器列表

	/// <summary>
	/// Restarted whenever a weapon starts charging, but it only counts down after the shot fires,
	/// so with ChargeTime 1 the next wave comes no sooner than 3 seconds after the last one began.
	/// </summary>
	private float AttackPublicCD = 2;   //Boss任意攻击之间的CD
	private float AttackPublicCDCount;	//CD计数
	
	public float AdjustSpeed;		//Boss贴近玩家的移速
	public Vector2 ProductionInterval = new Vector2(40, 60);	//道具生产间隔
	float SpeedCDTime;		//BOSS达到指定速度之前的CD

	public float TargetPos = 8;  //保持一边向前跑 一边拉近相对距离

	[Tooltip("道具生产容器")]
	public List<GameObject> ProductionItemList;

	BossHpUIControl BossUI;
	Vector3 CacheVelocity;
	bool HadWarning = false;
	bool AIRuning = false;
	public AudioClip BossBackGroundMusic;

	int TestI = 0;

	/// <summary>
	/// Runs before Init, so weapon attack scaling uses the game mode and loop count at spawn time;
	/// reading material gives each renderer its own instance, so the hue does not change the shared
	/// asset.
	/// </summary>
	void Awake()
	{
		_InitWeapon();
		var MRs = transform.GetComponentsInChildren<MeshRenderer>();
		foreach (var item in MRs)
		{
			item.material.SetFloat("_Hue", Hue);
		}
	}	

	public float GetBossMaxHp()
	{
		// The serialized MaxHp stays the base, so every call gives the same value. With loop
		// count 2, a base of 10000 gives 40000.
		if (BattleFieldManager.GetInstance().GetGameMode() == GameMode.ENDLESS_MODE && BattleFieldManager.GetInstance().BossLoopCount() != 0)
		{
			//自身最大血量 = 原始最大血量 * (当前难度等级(0为初始, 1为15圈 2为30圈 3为45圈) * 2)
			return MaxHp * BattleFieldManager.GetInstance().BossLoopCount() * 2;
		}
		return MaxHp;
	}

	/// <summary>
	/// Caches the battle manager's player car on first call; Init calls it, and Update does nothing
	/// until it has.
	/// </summary>
	CarBase GetPlayerCar()
	{
		if (PlayerCar == null)
		{
			PlayerCar = BattleFieldManager.GetInstance().PlayerCar;
		}
		return PlayerCar;
	}

	void Update()
	{
		if (PlayerCar == null || !isAlive())
		{
			return;
		}

		if (BattleFieldManager.GetInstance().IsOver())
		{
			return;
		}

		// Positive while the boss is ahead of the player; once the player passes it, pending
		// invokes (item drops and any charged shot) are cancelled and nothing else runs.
		float Juli = transform.position.x - PlayerCar.transform.position.x;
		if (Juli < 0)
		{
			CancelInvoke();
			return;
		}
		
		if (AIRuning)
		{
			_BossAIUpdate();
			_FireUpdate();
		}
		else if (Juli < DistanceWithPlayerRandom.y)
		{
			// First frame inside the far bound: clears the robots, starts the drop timer and
			// starts the gap at the far bound, from where it eases to the midpoint; with defaults
			// 16 and 18 that is 18 easing to 17.
			BossUI = BattleFieldManager.GetInstance().MainUI.GetBossHpUI();
			//boss来了 杀死场景内的怪物
			BattleFieldManager.GetInstance().KillAllRobot();

			Invoke("_ProductionTimer", Random.Range(ProductionInterval.x, ProductionInterval.y));
			_currentOffsetX = DistanceWithPlayerRandom.y;
			_halfOffset = (DistanceWithPlayerRandom.x + DistanceWithPlayerRandom.y) * 0.5f;
			AIRuning = true;
		}

		//Warning
		if (!HadWarning && Juli < 50)
		{
			// Shown once per boss at 50 units, well before the AI starts; Init resets HadWarning.
			BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().StartBossWarning(3.0f);
			BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().StartAroundWarning(3.0f);
			
			if (BossBackGroundMusic != null)
			{
				BattleFieldManager.GetInstance().PlayBackGroundMusic(BossBackGroundMusic);
			}
			HadWarning = true;
		}

		//加速镜头
		if (!BattleFieldManager.GetInstance().PlayerCtr.isUniforMotioin && Juli < 28 && IsPlayerSmoothlyRuning())
		{
			// Set only when the player is grounded and level and within 28 units; ToDie clears it
			// again.
			BattleFieldManager.GetInstance().PlayerCtr.isUniforMotioin = true;
		}
	}

	/// <summary>
	/// True when the player car is on the ground, barely rotating around z and pitched within 15
	/// degrees of flat; eulerAngles.x runs 0 to 360, so a 10 degree nose-down tilt reads 350 and
	/// passes the second test.
	/// </summary>
	public bool IsPlayerSmoothlyRuning()
	{
		if (!BattleFieldManager.GetInstance().PlayerCar.GetMoveControl().IsBreakAwayFromTerrain &&
		    Mathf.Abs(BattleFieldManager.GetInstance().PlayerCar.GetRigidBody().angularVelocity.z) < 0.1f &&
		    (BattleFieldManager.GetInstance().PlayerCar.transform.eulerAngles.x < 15 ||
		    BattleFieldManager.GetInstance().PlayerCar.transform.eulerAngles.x > 345)
		    )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Current x gap kept ahead of the player by _MoveUpdate3; _halfOffset is the midpoint it
	/// returns to when the player neither boosts nor brakes.
	/// </summary>
	float _currentOffsetX;
	float _halfOffset;

	[Range(0, 359)]
	[Header("颜色")]
	public float Hue = 0.0f;
	
	/// <summary>
	/// Casts a ray 40 units down on the terrain layer, from 30 ahead of and 25 above the given
	/// point, so ground from 25 above to 15 below it is found; the boss lands 3 above the hit, and
	/// without a player car its position is left alone.
	/// </summary>
	public void Init(CarConfig config, Vector3 TerrainPos, DefineEnum.CarControlType Type = DefineEnum.CarControlType.Boss)
	{
		base.Init(config, Type);
		
		//直接在地图外创建自己，需要调整一下位置
		GetPlayerCar();
		if (PlayerCar != null)
		{
			var origin = TerrainPos + new Vector3(30, 25, 0);
			RaycastHit hit;
			bool isCollider = Physics.Raycast(origin, -Vector3.up, out hit, 40, LayerMask.GetMask(new string[] { DefineLayerName.TerrainLayerName }));
			if (isCollider)
			{
				transform.position = hit.point + new Vector3(0, 3, 0);
			}
			else
			{
				Debug.LogWarning("BOSS创建在了地图之外: " + TerrainPos);
			}
		}
		
		//小车可能存在BoxCollider碰撞器 需要去除
		CarBodyCollider bodyCollider = this.gameObject.GetComponentInChildren<CarBodyCollider>();
		if (bodyCollider != null)
		{
			Destroy(bodyCollider);
		}

		// Reset so a reused boss warns and activates again on approach.
		AIRuning = false;
		HadWarning = false;
		changeColorCtr = this.gameObject.AddComponent<ChangeColorCtr>();
	}

	/// <summary>
	/// Damage flashes the boss through the color component added in Init; healing does not.
	/// </summary>
	public override void AddHp(float Value, bool isPercent = false)
	{
		base.AddHp(Value, isPercent);
		if (Value < 0 && IsAlive)
		{
			changeColorCtr.Play();
		}
	}
	ChangeColorCtr changeColorCtr;

	protected override void RefreshHpUI()
	{
		//刷新UI
		if (BossUI)
		{
			BossUI.RefeshHp(GetHPPercent());
		}
	}

	/// <summary>
	/// Returns early when the boss is already dead or has no player car, so death effects and
	/// scoring happen once; base death always gets delay 2 and reason HP, whatever was passed in.
	/// </summary>
	public override void ToDie (float TimeLater=0, DeathReason reason = DeathReason.HP)
	{
		if (PlayerCar == null || !IsAlive)
		{
			return;
		}

		//玩家继续增速	boss死亡可能存在镜头卡顿 与此有关
		BattleFieldManager.GetInstance().PlayerCtr.isUniforMotioin = false;
		
		if (BossUI != null)
		{
			BossUI.CloseUI();
		}

		// Stops the drop timer and any charged shot still waiting.
		CancelInvoke();

		GetStateControl().PlayAnimation(DefineEnum.AnimatorStateType.Dead);

		if (BossBackGroundMusic != null)
		{
			BattleFieldManager.GetInstance().PlayBackGroundMusic(null);
		}

		base.ToDie(2, DeathReason.HP);

		transform.parent = GetPlayerCar().transform.parent;

		var gameMode = BattleFieldManager.GetInstance().GetGameMode();
		if (gameMode == GameMode.ENDLESS_MODE)
		{
			// Endless mode scores from the current boss data and moves to the next boss; other
			// modes record the kill and time, add a fixed 10000 and notify the completion
			// condition and any listener.
			GetPlayerCar().AddScore(BattleFieldManager.GetInstance().GetBossData().Point);
			BattleFieldManager.GetInstance().MainUI.NextBoss();
		}
		else
		{
			//生存挑战模式 结算时显示 击杀了boss 以及计时
			BattleFieldManager.GetInstance().GetClearingData().KillTheBoss = true;
			BattleFieldManager.GetInstance().GetClearingData().KillTheBossTime = BattleFieldManager.GetInstance().MainUI.CurrentGemeTime;

			GetPlayerCar().AddScore(10000);

			BattleFieldManager.GetInstance().CompleteCondition.Callback_KillTheBoss();

			if(ChangeKillBossState!=null)
				ChangeKillBossState();
		}
	}

	//暂定 波次上限 与难度无关
	//随机间隔生产道具
	void _ProductionTimer()
	{
		// The next run is scheduled only at the end, so any early return ends the drop chain for
		// good; with defaults the gap is a random 40 to 60 seconds.
		if (!IsAlive) return;
		if (PlayerCar == null)
		{
			return;
		}

		if (BattleFieldManager.GetInstance().IsOver())
		{
			return;
		}

		if (ProductionItemList.Count == 0)
		{
			return;
		}

		GameObject item = ProductionItemList[Random.Range(0, ProductionItemList.Count)];
		// A pooled copy found by prefab name keeps its own parent; only fresh copies go under the
		// player car's parent. Drops appear 1.5 above the boss.
		GameObject CopyItem = PrefabRetrieveManager.GetInstance().GetGameObject(item.name);
		if (CopyItem == null)
		{
			CopyItem = Instantiate<GameObject>(item);
			CopyItem.transform.parent = GetPlayerCar().transform.parent;
		}
		CopyItem.transform.position = transform.position + new Vector3(0, 1.5f, 0);
		Invoke("_ProductionTimer", Random.Range(ProductionInterval.x, ProductionInterval.y));
	}


	/// <summary>
	/// Inits the weapon.怪物配置的武器无视关卡难度
	/// </summary>
	void _InitWeapon()
	{
		// Gives each weapon a config with no bullet storage and the in-wave interval as its
		// frequency; in endless mode past the first loop, attack is multiplied by twice the loop
		// count, so 50 at loop 3 becomes 300.
		for (int i = 0; i < WeaponAttackList.Count; i++)
		{
			WeaponCreate.WeaponConfig item = new WeaponCreate.WeaponConfig();
			item.BulletStorage = 0;
			item.Frequency = WeaponAttackList[i].FrequencyOnce;
			item.Attack = WeaponAttackList[i].Attack;
			if (BattleFieldManager.GetInstance().GetGameMode() == GameMode.ENDLESS_MODE && BattleFieldManager.GetInstance().BossLoopCount() != 0)
			{
				//自身武器攻击力 = 原始攻击力 * (当前难度等级(0为初始, 1为15圈 2为30圈 3为45圈) * 2)
				item.Attack *= BattleFieldManager.GetInstance().BossLoopCount() * 2;
			}
			item.OnceCount = WeaponAttackList[i].OnceCount;
			WeaponAttackList[i].Weapon.SetConfig(item);
		}
	}

	void _BossAIUpdate()
	{
		if (PlayerCar == null)
		{
			return;
		}

		_MoveUpdate3();
	}

	void MoveUpdate2()
	{
		float nowx = transform.localPosition.x;
		float offx = nowx - TargetPos; //要移动的距离
		if (Mathf.Abs(offx) > 0.05f)
		{
			float dir = offx > 0 ? -1 : 1;
			transform.Translate(new Vector3(dir * AdjustSpeed * Time.deltaTime, 0, 0));
		}
	}

	
	void _MoveUpdate()
	{
		Rigidbody CarBody = PlayerCar.GetRigidBody();

		CacheVelocity.y = -5;	//设置Y轴 权宜之计 否则会飞起来

		float MinJuli = PlayerCar.transform.position.x + DistanceWithPlayerRandom.x; 
		float MidJuli = PlayerCar.transform.position.x + (DistanceWithPlayerRandom.x + DistanceWithPlayerRandom.y) / 2;
		float MaxJuli = PlayerCar.transform.position.x + DistanceWithPlayerRandom.y;
		if (!PlayerCar.GetMoveControl().IsNitrogenOpen())
		{
			CacheVelocity.x = CarBody.velocity.x;
			SpeedCDTime = 1;

			if (transform.position.x < MinJuli)
			{
				transform.Translate(new Vector3(AdjustSpeed * Time.deltaTime, 0, 0));
			}
			else if (transform.position.x > MaxJuli)
			{
				transform.Translate(new Vector3(-AdjustSpeed * Time.deltaTime, 0, 0));
			}
		}
		else
		{
			//镜头拉远
			if (transform.position.x > MinJuli)
			{
				transform.Translate(new Vector3(-AdjustSpeed * Time.deltaTime, 0, 0));
				SpeedCDTime = 1.5f;
			}

			if (SpeedCDTime > 0)
			{
				SpeedCDTime -= Time.deltaTime;
			}
			else
			{
				transform.Translate(new Vector3(AdjustSpeed * Time.deltaTime, 0, 0));
				if (transform.position.x > MidJuli)
				{
					SpeedCDTime = 1.5f;
				}
			}
		}
	}

	/// <summary>
	/// Moves the gap toward the near bound during nitrogen, toward the far bound while braking, and
	/// toward the midpoint otherwise, at AdjustSpeed per second without overshoot; with AdjustSpeed
	/// 4 and 0.02 second frames, 18 to 17 takes about a quarter second.
	/// </summary>
	void _MoveUpdate3()
	{
		if (PlayerCar.GetMoveControl().IsNitrogenOpen())
		{
			//镜头拉近
			if (_currentOffsetX > DistanceWithPlayerRandom.x)
			{
				_currentOffsetX -= AdjustSpeed * Time.deltaTime;
			}
			if (_currentOffsetX < DistanceWithPlayerRandom.x)
			{
				_currentOffsetX = DistanceWithPlayerRandom.x;
			}
		}
		else if (PlayerCar.GetMoveControl().IsBreaking)
		{
			//镜头拉远
			if (_currentOffsetX < DistanceWithPlayerRandom.y)
			{
				_currentOffsetX += AdjustSpeed * Time.deltaTime;
			}
			if (_currentOffsetX > DistanceWithPlayerRandom.y)
			{
				_currentOffsetX = DistanceWithPlayerRandom.y;
			}
		}
		else
		{
			if (_currentOffsetX > _halfOffset)
			{
				_currentOffsetX -= AdjustSpeed * Time.deltaTime;
				if (_currentOffsetX < _halfOffset)
				{
					_currentOffsetX = _halfOffset;
				}
			}
			else if (_currentOffsetX < _halfOffset)
			{
				_currentOffsetX += AdjustSpeed * Time.deltaTime;
				if (_currentOffsetX > _halfOffset)
				{
					_currentOffsetX = _halfOffset;
				}
			}
		}


		// x is rewritten every frame from the player's x plus the gap; y is kept and z forced to
		// 0.
		transform.transform.position = new Vector3(PlayerCar.transform.position.x + _currentOffsetX, transform.transform.position.y, 0);
	}

	/// <summary>
	/// Fires the update. 攻击AI
	/// </summary>
	void _FireUpdate()
	{
		// Nothing advances while a weapon charges, not even the shared cooldown; weapons are
		// checked in list order, at most one starts per frame, and those after it gain no time
		// that frame.
		if (!IsAlive) return;
		if (_waitFireWeapon != null)
		{
			//有蓄力中的武器
			return;
		}

		//全局CD中 直接跳过
		if (AttackPublicCDCount > 0)
		{
			AttackPublicCDCount -= Time.deltaTime;
			return;
		}

		for (int i = 0; i < WeaponAttackList.Count; i++)
		{
			WeaponAttackList[i].FireFrequencyCount += Time.deltaTime;
			if (WeaponAttackList[i].FireFrequencyCount >= WeaponAttackList[i].FireFrequency)
			{
				// Resetting here means this weapon's next wave counts from the start of the
				// charge.
				WeaponAttackList[i].FireFrequencyCount = 0;
				//这波伤害来袭

				_waitFireWeapon = WeaponAttackList[i];
				//放弹前
				Invoke("DOFire", _waitFireWeapon.ChargeTime);
				//动作
				GetStateControl().PlayAnimation(_waitFireWeapon.AniState);
				// 动画播放时间需要与蓄力时间一致
				AttackPublicCDCount = AttackPublicCD;


				//蓄力特效
				if (_waitFireWeapon.ChargeEffect != null)
				{
					// The charge effect hangs off the weapon and is removed 0.1 seconds before
					// DOFire runs.
					GameObject copyObj = LsTools.AddChild(_waitFireWeapon.Weapon.gameObject, _waitFireWeapon.ChargeEffect);
					copyObj.transform.localPosition = _waitFireWeapon.AttackEffectPos;
					Destroy(copyObj, _waitFireWeapon.ChargeTime - 0.1f);
				}
				break;
			}
		}
	}

	//实际开火 子弹逻辑
	void DOFire()
	{
		// Clearing the slot at the end lets _FireUpdate resume the shared cooldown and choose the
		// next weapon.
		if (_waitFireWeapon == null) return;

		_waitFireWeapon.Weapon.ChangeFire(true, 1);

		//开火特效
		if (_waitFireWeapon.AttackEffect != null)
		{
			GameObject copyObj = LsTools.AddChild(_waitFireWeapon.Weapon.gameObject, _waitFireWeapon.AttackEffect);
			copyObj.transform.localPosition = _waitFireWeapon.AttackEffectPos;
			// The fire effect lasts 2 seconds whatever the charge time.
			Destroy(copyObj, 2f);
		}

		_waitFireWeapon = null;
	}


	/// <summary>
	/// Weapon between the start of its charge and its shot; while set, no other weapon can start.
	/// </summary>
	private _BossAttackStr _waitFireWeapon;
}
