/*
 * Drives a car-mounted weapon from a WeaponConfig, which is built with defaults on first use or
 * given by SetConfig or SetConfigAndPlay. Each Update ticks the cooldown and model-reset timers.
 * While IsFire is set, it fires one bullet per Frequency seconds until the burst count
 * CacheBulletCount reaches zero or a limited magazine is empty. CreateBullet takes a pooled or new
 * bullet at Model/FirePos, and _ResetValue sets its layer from the owning car, its direction from
 * the fire angle and facing, and a force multiplier that falls per shot within ForcePercentLimit.
 * FireWithDirection and FireWithButton fire single shots on demand, and ChangeToDraw feeds a
 * trajectory preview to the battlefield's path drawer.
 */
using UnityEngine;

public class WeaponBase : MonoBehaviour {
    [Header("是否是超级武器--变身下使用")]
    public bool isSuperWeapon=false;
    public GameObject BulletObj;


	[TooltipAttribute("武器子弹发射力度衰减范围  从y  到x")]
	public Vector2 ForcePercentLimit= new Vector2(1,1);
	/// <summary>
	/// Per-shot drop of the force multiplier, (y − x) / OnceCount. Limits (0.5, 1) with OnceCount 5
	/// give 0.1, so a burst fires at 0.9, 0.8, 0.7, 0.6 and 0.5. The default (1, 1) gives 0.
	/// </summary>
	private float ForcePercentAddition;
	/// <summary>
	/// Reset to ForcePercentLimit.y when firing or drawing is toggled, lowered before each shot and
	/// clamped at ForcePercentLimit.x.
	/// </summary>
	private float CurrentForceAddition;

	//武器参数
	protected WeaponCreate.WeaponConfig Config;
   //当前倒数
	private float FrequencyCount;
	//弹仓数
	protected int BulletStorageCount;
    //是否已经开火
    protected bool IsFire;
    //发射者
    protected CarBase SelfCar;
    //发射方向
    private int FireDirection;
    //身体动画
    private Spine.Unity.SkeletonAnimation SelfAnimation;
    //model
	private Transform ModelTransform;
    //发射位置
	protected Transform LaunchTransform;

	/// <summary>
	/// An aimed shot turns the model; when this count runs out, the model's local rotation is
	/// reset.
	/// </summary>
	private float ModelResetCount;

    //AIM_PREFAB
    private GameObject AimPrefab;

    [Header("伤害倍率")]
	[TooltipAttribute("基于赛车攻击力倍率 。 weaponSkill无效，该武器伤害直接取来自boss车辆的伤害配置")]
    public float AimWeaponAttack=1;

    private float AimWeaponCD = 1.5f;
    private float TmpAimWeaponCD = 0;

	private bool enableDrawPath=false;
	private int CacheBulletCount=-1;//开火时  发射的点是多少 剩余多少就发射多少 0 结束
    // Use this for initialization
    protected virtual void Start () {
        AimPrefab = AssetTool.LoadByPath("Prefabs/Players/Weapon/Bullet/FollowBullet01") as GameObject;
		_CheackIsInit ();
	}
    
    // Update is called once per frame
	protected virtual void Update () {
		_FireUpdate ();
	}

    //开火状态
    public virtual void ChangeFire(bool state, int direction = 1)
    {
        _ChangeDirection(direction);
        // The facing is applied even when the state is unchanged, so a firing weapon can turn
        // without restarting its burst.
        if (IsFire == state)
        {
            return;
        }

        // Any change of state, on or off, refills the burst count and restores the top force
        // multiplier.
        CacheBulletCount=Config.OnceCount;
        _AnimationControl(state);
        IsFire = state;
		CurrentForceAddition = ForcePercentLimit.y;
    }

    //重置频率
    public void ResetFrequency(float frequency)
    {
        _CheackIsInit();
        Config.Frequency = frequency;
    }

	protected virtual void _CheackIsInit()
    {
        if (Config != null)
        {
            return;
        }
        SelfCar = GetComponentInParent<CarBase>();
        WeaponCreate.WeaponConfig config = new WeaponCreate.WeaponConfig();
		//默认0.2 频率 5发子弹 子弹数目0 不限制
		config.Frequency = 0.2f;
		config.BulletStorage = 0;
		config.OnceCount = 5;
		// Needs a CarBase on a parent. Attack is AimWeaponAttack times the car's attack, e.g. 1.5
		// × 20 = 30.
		config.Attack = AimWeaponAttack * SelfCar.GetConfig ().Attack;
        Config = config;

		SelfAnimation = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();

		GetModel();
		if(ModelTransform != null){
			LaunchTransform = ModelTransform.FindChild("FirePos");
		}
		
		ForcePercentAddition =(ForcePercentLimit.y - ForcePercentLimit.x) / Config.OnceCount;

        ResetData();
    }

	public void ChangeToDraw(bool state,int direction= 1)
	{
		_ChangeDirection(direction);
		if (enableDrawPath == state)
		{
			return;
		}
		
		CacheBulletCount=Config.OnceCount;
		CurrentForceAddition = ForcePercentLimit.y;

		enableDrawPath=state;
	}

	private void _ForceFire()
	{
		// Unlike ChangeFire, this skips the state check and does not reset CurrentForceAddition.
		// If that value is still at its start value of 0, the first shot is clamped to
		// ForcePercentLimit.x.
		_ChangeDirection(1);
		CacheBulletCount=Config.OnceCount;
		_AnimationControl(true);
		IsFire = true;
	}

	private void DrawPathUpdate()
	{
			
		if(ModelResetCount > 0)
		{
			ModelResetCount -= Time.deltaTime;
			if(ModelResetCount <= 0)
			{
				GetModel().localRotation = Quaternion.Euler(new Vector3(0,0,0));
			}
		}
		
		if(FrequencyCount > 0)
		{
			FrequencyCount -= Time.deltaTime;
		}


		if(!enableDrawPath){
			return;
		}

		if(BulletObj==null)
		{
			return;
		}


		if (BulletObj == null)
        {
            return;
        }
		BulletBase bullet= BulletObj.GetComponent<BulletBase>();
		if(bullet==null)
		{
			return;
		}

		float mass = BulletObj.GetComponent<Rigidbody>().mass;
		//托尾实例测试
		Vector3 dir=_AngleToVector(bullet.FireRadian) * FireDirection;

        // Initial force for the preview is fire direction × the bullet's Froce × the current
        // multiplier + the car's velocity. For example, direction (1,0,0), Froce 20, multiplier
        // 0.8 and velocity (5,0,0) give (21,0,0).
        drawForces=dir * bullet.Froce * CurrentForceAddition + SelfCar.GetRigidBody().velocity;

		CInstance<BattleFieldManager>.GetInstance().DBP.Mass=mass;
		CInstance<BattleFieldManager>.GetInstance().DBP.transform.position=LaunchTransform.position;
		CInstance<BattleFieldManager>.GetInstance().DBP.Forces=drawForces;
	}

	private Vector3 drawForces=Vector3.zero;

	protected virtual void _FireUpdate()
    {    
        if(ModelResetCount > 0)
        {
            ModelResetCount -= Time.deltaTime;
            if(ModelResetCount <= 0)
            {
                GetModel().localRotation = Quaternion.Euler(new Vector3(0,0,0));
            }
        }
        
        if(FrequencyCount > 0)
        {
            FrequencyCount -= Time.deltaTime;
        }

		if (TmpAimWeaponCD > 0) {
			TmpAimWeaponCD-=Time.deltaTime;
		}

        if(IsFire)
        {
            // A storage of 0 means no limit, and the count then just goes negative. With a limit,
            // an empty magazine pauses the weapon without ending the burst until AddBulletStorage
            // refills it.
            if(Config.BulletStorage != 0 && BulletStorageCount == 0)
            {
                return;
            }
            if(FrequencyCount <= 0)
            {
				// A positive count drops by one per shot. A count of −1, the start value, never
				// reaches 0, so unless ChangeFire has set it, the weapon fires until it is
				// switched off.
				if(CacheBulletCount != 0){

                    if (CacheBulletCount >0) { 
                    CacheBulletCount--;
                    }
                    FrequencyCount = Config.Frequency;
				}

                CreateBullet(Vector3.zero);
            }
            // With OnceCount 5 and Frequency 0.2, shots go out at 0, 0.2, 0.4, 0.6 and 0.8 s, and
            // then the burst ends; ChangeFire(false) refills the count for the next burst.
            if(CacheBulletCount==0)
            {
                ChangeFire( false, 1);
            }
        }
		
    }

    //子弹追踪 炸弹等需要
    private void SpecialCreateFollowBullet() {
        // Spawns the prefab loaded in Start 1.5 units above the car, aimed at the battlefield's
        // GunsightTarget with a fixed (0.5, 0.5) start direction and force 1; super weapons skip
        // it.
        if (isSuperWeapon || AimPrefab==null) { 
            return;
        }
        CurrentForceAddition -= ForcePercentAddition;
        if (CurrentForceAddition < ForcePercentLimit.x)
        {
            CurrentForceAddition = ForcePercentLimit.x;
        }

        BulletStorageCount--;

        GameObject bulletObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(AimPrefab.name);
        if (bulletObj == null)
        {
            bulletObj = Object.Instantiate(AimPrefab);
            bulletObj.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();
        }

        if(SelfCar == null) { 
            SelfCar = GetComponentInParent<CarBase>();
        }

        bulletObj.transform.position = SelfCar.transform.position + new Vector3(0,1.5f,0);

        bulletObj.transform.rotation = Quaternion.Euler(Vector3.zero);

        if (SelfCar.GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            bulletObj.layer = LayerMask.NameToLayer(DefineLayerName.PlayerBulletName);
        }
        else if (SelfCar.GetCarControlType() == DefineEnum.CarControlType.Participant)
        {
            bulletObj.layer = LayerMask.NameToLayer(DefineLayerName.ParticipantBulletName);
        }

        BulletBase currentBullet = bulletObj.GetComponent<BulletBase>();
        CarBase target= CInstance<BattleFieldManager>.GetInstance().GunsightTarget;

        float aimWeaponAttack;
        aimWeaponAttack = AimWeaponAttack * SelfCar.GetConfig().Attack;

        currentBullet.ResetData(new Vector3(0.5f,0.5f,0), aimWeaponAttack ,1, target);
    }

    //子弹方式发射
    protected virtual void CreateBullet(Vector3 LimitDir)
    {
        if(BulletObj == null)
        {
            return;
        }

        // The multiplier drops before the bullet is set up, so the first shot of a burst already
        // uses y minus one step.
        CurrentForceAddition -= ForcePercentAddition;
        if (CurrentForceAddition < ForcePercentLimit.x)
        {
            CurrentForceAddition = ForcePercentLimit.x;
        }

        BulletStorageCount--;

        GameObject bulletObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(BulletObj.name);
        if (bulletObj == null)
        {
            bulletObj = Object.Instantiate(BulletObj);
            bulletObj.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();
        }
        //子弹的发射位置
        bulletObj.transform.position=LaunchTransform.position;
        bulletObj.transform.localRotation = BulletObj.transform.localRotation;

		_ResetValue(bulletObj,LimitDir);
    }

	private void _ResetValue(GameObject TempBullet, Vector3 LimitDir)
	{
		// Without an owning car, the bullet takes the weapon's layer. Player and participant cars
		// get their bullet layers, and other car types leave the bullet's layer as it is.
		if(SelfCar == null)
		{
			TempBullet.layer = gameObject.layer;
		}
		else if(SelfCar.GetCarControlType() == DefineEnum.CarControlType.Player)
		{
			TempBullet.layer = LayerMask.NameToLayer(DefineLayerName.PlayerBulletName);
		}
		else if(SelfCar.GetCarControlType() == DefineEnum.CarControlType.Participant)
		{
			TempBullet.layer = LayerMask.NameToLayer(DefineLayerName.ParticipantBulletName);
		}
		
		BulletBase bullet = TempBullet.GetComponent<BulletBase>();
		// A fire angle set in the config, as SetConfigAndPlay sets it, replaces the bullet's own.
		Vector3 dir = _AngleToVector(Config.FireRadian != Vector3.zero ? Config.FireRadian : bullet.FireRadian) * FireDirection;
        if (LimitDir != Vector3.zero)
        {
            dir = LimitDir.normalized;
        }
		//如果是追踪子弹
		if(bullet.GetBulletType() == DefineEnum.BulletType.Follow)
		{
			// Homing bullets get the closest target for this weapon's layer and are not given the
			// car's velocity.
			CarBase target = CInstance<BattleFieldManager>.GetInstance().GetClosetTarget(gameObject.layer);
			bullet.ResetData(dir, Config.Attack, CurrentForceAddition, target);
		} else {
            if(SelfCar!=null) { 
            //刚体速度
                if(SelfCar.GetRigidBody().velocity.x > -10)
                {
                     bullet._SetVelocity(SelfCar.GetRigidBody().velocity);
                }
            }
			bullet.ResetData(dir, Config.Attack, CurrentForceAddition);
		}
	}

    private Vector3 _AngleToVector(Vector3 FireRadian)
	{
		// FireRadian holds Euler angles in degrees, applied to the weapon's right axis. Facing
		// left negates them, so (0,0,30) becomes (0,0,−30), and callers then multiply the result
		// by −1 to mirror the shot.
		Vector3 angle = FireRadian;
		if(FireDirection < 0)
		{
			angle = FireRadian  * -1;
		}
		//unity为左手  角度旋转与文档相反
		return (Quaternion.Euler(angle)*transform.right).normalized;
	}

	private void _AnimationControl(bool state, bool loop = true)
	{
		if(SelfAnimation == null)
		{
			return;
		}
		if(state)
		{
			SelfAnimation.state.SetAnimation(0, "animation", loop);
		}
		else
		{
			SelfAnimation.state.ClearTracks();
		}
	}

	private void _ChangeDirection(int direction)
	{
		
		if(FireDirection == direction)
		{
			return;
		}

        FireDirection = direction;
        // A direction of 0 counts as 1, and a negative one turns the model 180° about y to mirror
        // it.
        if (FireDirection == 0) {
            FireDirection = 1;
        }

		if(FireDirection >= 0)
		{
			GetModel().localRotation = Quaternion.Euler(new Vector3(0,0,0));
		}
		else
		{
			GetModel().localRotation = Quaternion.Euler(new Vector3(0,180,0));
		}


	}
	
	public Transform GetModel()
	{
		if(ModelTransform == null)
		{
			ModelTransform = transform.FindChild("Model");
		}
		return ModelTransform;
	}

    public void AddBulletStorage(float Num, bool IsPercent = false)
    {
        if(IsPercent)
        {
            // As a percent, Num is a fraction of capacity: 0.25 of 20 adds 5. The result is capped
            // at capacity, so with storage 0 it is held at 0.
            BulletStorageCount += (int)(Num * Config.BulletStorage);
        }
        else
        {
            BulletStorageCount += (int)Num;
        }
        if(BulletStorageCount > Config.BulletStorage)
        {
            BulletStorageCount = Config.BulletStorage;
        }
    }

    public virtual void SetConfig(WeaponCreate.WeaponConfig config)
    {      
        Config = config;
        // Replaces any config. Unlike _CheackIsInit, it needs a Model child, since FirePos is
        // looked up on it directly.
        SelfCar = GetComponentInParent<CarBase>();
        SelfAnimation = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        GetModel();
        LaunchTransform = ModelTransform.FindChild("FirePos");
        ForcePercentAddition =(ForcePercentLimit.y - ForcePercentLimit.x) / Config.OnceCount;

        ResetData();
    }

    public void ResetData()
    {
        IsFire = false;
        BulletStorageCount = Config.BulletStorage;
        FrequencyCount = 0;
        FireDirection = 1;

		TmpAimWeaponCD = 0;
    }

    public WeaponCreate.WeaponConfig GetConfig()
    {
        return Config;
    }

    public void FireWithDirection(Vector3 TargetScenePos){
        if (FrequencyCount <= 0)
        {
            if (Config.BulletStorage != 0 && BulletStorageCount == 0)
            {
                return;
            }

            //当前手指角度
            Camera currentCamera = CInstance<BattleFieldManager>.GetInstance().MainCamera.GetCamera();
            // TargetScenePos is treated as a screen position. The fire point is turned into screen
            // space, and the difference is used as the shot direction.
            Vector3 myWorldPos = currentCamera.WorldToScreenPoint(LaunchTransform.transform.position);

            Vector3 tempDir= TargetScenePos - myWorldPos;
            CreateBullet(tempDir);

            //角度
            float rot = Vector3.Angle(Vector3.right, tempDir);

            int angleDir = 1;
            if(tempDir.y < 0)
            {
                angleDir = -1;
            }
            
            GetModel().localRotation = Quaternion.Euler(new Vector3(0, 0, rot* angleDir));
            FrequencyCount = Config.Frequency;
            ModelResetCount = Config.Frequency * 2;
        }
    }

    public void FireWithButton()
    {
        if (Config.BulletStorage != 0 && BulletStorageCount == 0)
        {
            return;
        }

        if (FrequencyCount <= 0)
        {
            // Fires only while the burst has shots left; the start value of −1 allows any number
            // of presses.
            if (CacheBulletCount != 0)
            {
                if (CacheBulletCount > 0)
                {
                    CacheBulletCount--;
                }
                FrequencyCount = Config.Frequency;

                CreateBullet(Vector3.zero);

                FrequencyCount = Config.Frequency;
                ModelResetCount = Config.Frequency * 2;
                _AnimationControl(true, false);
            }
        }
    }


	//特殊情况 用于怪物释放
	public void SetConfigAndPlay(float attack, float frequency, int oncecount, Vector3 dir){
		// Storage equals the burst size, so one burst of oncecount shots empties the magazine, and
		// dir becomes the fire angle. With Config now set, a later _CheackIsInit returns at once.
		Config = new WeaponCreate.WeaponConfig();
		Config.BulletStorage = oncecount;
		Config.OnceCount = oncecount;
		Config.Frequency = frequency;
		Config.Attack = attack;
		BulletStorageCount = Config.BulletStorage;
		Config.FireRadian =  dir;

		ModelTransform = transform.FindChild("Model");
		LaunchTransform = ModelTransform.FindChild("FirePos");

		_ForceFire ();
	}
}
