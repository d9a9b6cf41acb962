/*
 * Drives one car in battle. Init stores its CarConfig and control type, then configures wheels,
 * movement, rotation and physics, sometimes only after a rider role has been loaded
 * asynchronously. After that, AddHp, AddNitrogen and the weapon methods change the car's state.
 * The Get accessors find or create sibling and child components on first use and cache them. Death
 * goes through ToDie: for the player it leads either to a revive offer (ReLive) or to coGameOver,
 * and other cars are removed and destroyed. IsAlive is the shared gate that damage, firing and the
 * revival callback all check.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 用于定义不同类型控制车体表现的行为的job
/// </summary>
public class CarBase : MonoBehaviour
{
    public delegate void ChangeKillNum(int num);

    public delegate void ChangeKillNum01();

    public Transform RoleSlot;
    public Transform CenterMass;

    /// <summary>
    /// Raised from AddHp with the running kill total whenever a Participant car's HP reaches zero,
    /// and checked for null before each call.
    /// </summary>
    public static ChangeKillNum ChangeKillNumEvent;
    public static ChangeKillNum01 ChangeKillBossState;
    /// <summary>
    /// True until _InitCarsValue completes, and true again while Renascence makes the car blink;
    /// Renascence_CallBack clears it.
    /// </summary>
    [HideInInspector]
    public bool IsResting = true;
    protected CarConfig _CarConfig;
    private MoveControl m_MoveControl;
    private StateControl m_StateControl;
    private RotateControl m_RotateControl;
    private CarBodyControl m_BodyControl;
    /// <summary>
    /// Stays null until GetWeapons first fills it; after that the same list is returned each time.
    /// </summary>
    private List<WeaponBase> m_WeaponList = null;
    private WeaponCreate m_WeaponControl;
    private CarEffectControl m_EffectControl;
    private CarBodyCollider m_BodyCollider;
    /// <summary>
    /// Created only when Init runs with the Player control type, so other cars keep it null.
    /// </summary>
    public CarPowerCtr m_powerCtr;
    protected Rigidbody SelfRigidBody;
    /// <summary>
    /// Sprites toggled by ChangeMainDisplay and blinked by Renascence. Init fills the list from
    /// child renderers only when it is empty, and a loaded role appends its own renderers.
    /// </summary>
    [HideInInspector]
    public List<SpriteRenderer> DisplayModels = new List<SpriteRenderer>();
    private WheelMoveControl[] Wheels;
    /// <summary>
    /// Set by _InitCarsValue and Renascence_CallBack, and cleared by ToDie and Renascence. While it
    /// is false, negative AddHp calls are ignored and every firing method returns early.
    /// </summary>
    protected Boolean IsAlive=false;
    [HideInInspector]
    public AdditionStruct Additions;
    [HideInInspector]
    public Transform BuffGroup;

    public float CurrentHpValue
    {
        get { return CurrentHp; }
    }
    /// <summary>
    /// Local center of mass that _InitCarsValue hands to the Rigidbody and mirrors onto the
    /// CenterMass marker.
    /// </summary>
    public Vector3 CenterMassPoint;

    [HeaderAttribute("默认状态下所需要显示的模块_车体、轮子、武器")]
    public GameObject[] mainDisplayObj;
    private int GoldCount;
    protected DefineEnum.CarControlType _CarControlType;
    private float CurrentHp;
    [HideInInspector]
    private float CurrentAccelerator;
    [HideInInspector]
    private float CurrentNitrogen;
    /// <summary>
    /// A counter rather than a flag, so overlapping SetInvincible(true)/SetInvincible(false) pairs
    /// nest. AddHp ignores damage while it is above zero.
    /// </summary>
    private int IsInvincible;

    private Boolean CenterToBottom = false;
    private DragonModuleCtr _DragonCtr;
    private GameObject Gif;
    /// <summary>
    /// Stored by ToDie for the player so that coGameOver, which may run later from the revive
    /// prompt, can pass the reason to GameOver.
    /// </summary>
    private DeathReason cachedDeathReason;

    protected virtual void Awake()
    {
    }
	
    /// <summary>
    /// Runs each frame: it advances the power controller, which only the player has, and for the
    /// player sends the x position to the distance display.
    /// </summary>
    void Update () {
        _CheackCenterMassForRot();
        _PowerCtrUpdate();
        _DistanceUpdate();
        
	}
     
    /// <summary>
    /// 设置玩家
    /// </summary>
   
    public void SetToPayer()
    {
        // Registers this car as the battlefield's PlayerCar, which AddHp uses to credit score and
        // power when a Participant dies.
        BattleFieldManager.GetInstance().PlayerCar = this;
        _CarControlType = DefineEnum.CarControlType.Player;
    }
    /// <summary>
    /// 设置敌人
    /// </summary>
    public void SetToParticipan()
    {
        _CarControlType = DefineEnum.CarControlType.Participant;
    }

    /// <summary>
    /// 设置boss
    /// </summary>
    public void SetBoss()
    {
        _CarControlType = DefineEnum.CarControlType.Boss;
    }

    /// <summary>
    /// 获得当前的移动控制接口
    /// </summary>
    /// <returns>移动控制接口</returns>
    public MoveControl GetMoveControl()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a call
        // on a destroyed car returns null without searching.
        if (this == null)
            return null;
        // The child lookup is cached. If nothing is found, the field stays null and the search
        // repeats on the next call; GetBodyControl, GetEffectControl and GetWeaponControl follow
        // the same pattern.
        if (m_MoveControl == null)
        {
            m_MoveControl = GetComponentInChildren<MoveControl>();
        }
        return m_MoveControl;
    }

    /// <summary>
    /// 获得当前的基础状态表现接口
    /// </summary>
    /// <returns>状态表现接口</returns>
    public StateControl GetStateControl()
    {
        if (m_StateControl == null)
        {
            // Unlike the lookups, the state and rotation controllers are added to the car's own
            // object on first request instead of being searched for.
            m_StateControl = gameObject.AddComponent<StateControl>();
        }
        return m_StateControl;
    }
    /// <summary>
    /// 获得当前的旋转控制接口
    /// </summary>
    /// <returns>旋转控制接口</returns>
    public RotateControl GetRotateControl()
    {
        if (m_RotateControl == null)
        {
            m_RotateControl = gameObject.AddComponent<RotateControl>();
        }
        return m_RotateControl;
    }
    /// <summary>
    /// 车身变色控制
    /// </summary>
    /// <returns></returns>
    public CarBodyControl GetBodyControl()
    {
        if (m_BodyControl == null)
        {
            m_BodyControl=GetComponentInChildren<CarBodyControl>();
        }
        return m_BodyControl;
    }

    /// <summary>
    /// 车尾喷火控制
    /// </summary>
    /// <returns>车尾喷火控制</returns>
    public CarEffectControl GetEffectControl()
    {

        if (m_EffectControl == null)
        {
            m_EffectControl = gameObject.GetComponentInChildren<CarEffectControl>();
        }
        return m_EffectControl;
    }
    /// <summary>
    /// 获得当前的武器接口
    /// </summary>
    /// <returns>武器接口</returns>
    public List<WeaponBase> GetWeapons()
    {
        // Collected once from all children, so weapons added under the car afterwards are not in
        // the returned list.
        if (m_WeaponList == null)
        {
            m_WeaponList = new List<WeaponBase>();
            WeaponBase[] weapons = gameObject.GetComponentsInChildren<WeaponBase>();
            for (int i = 0; i < weapons.Length; i++)
            {
                m_WeaponList.Add(weapons[i]);
            }
        }
        return m_WeaponList;
    }

    /// <summary>
    /// 获得当前的武器接口
    /// </summary>
    /// <returns>武器接口</returns>
    public WeaponCreate GetWeaponControl()
    {
        if (m_WeaponControl == null)
        {
            m_WeaponControl = gameObject.GetComponentInChildren<WeaponCreate>();
        }
        return m_WeaponControl;
    }
    /// <summary>
    /// 增加车体碰撞组件
    /// </summary>
    private void _AddBodyCollider()
    {
        // BombSpeedLimit comes from the config; _InitCarsValue calls this for every car type
        // except Boss.
        m_BodyCollider = gameObject.AddComponent<CarBodyCollider>();
        m_BodyCollider.BombSpeedLimit = _CarConfig.BombSpeedLimit;
    }

    /// <summary>
    /// 刷新距离
    /// </summary>
    private void _DistanceUpdate()
    {
        if (GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            BattleFieldManager.GetInstance().MainUI.RefreshDistance(transform.position.x);
        }
    }

    /// <summary>
    /// 获得当前加速度百分比
    /// </summary>
    /// <returns>加速度百分比</returns>
    public float GetAcceleratorPercentage()
    {
        // A zero maximum returns 0 instead of dividing; otherwise, for example, 30 of 120 gives
        // 0.25. GetNitrogenPercentage works the same way.
        if (_CarConfig.AcceleratorMax == 0)
        {
            return 0;
        }
        else
        {
            return CurrentAccelerator/_CarConfig.AcceleratorMax;
        }
    }
    /// <summary>
    /// 获得当前氮气百分比
    /// </summary>
    /// <returns>氮气百分比</returns>
    public float GetNitrogenPercentage()
    {
        if (_CarConfig.NitrogenMax == 0)
        {
            return 0;
        }
        else
        {
            return CurrentNitrogen/_CarConfig.NitrogenMax;
        }
    }

    /// <summary>
    /// 检查减速器是否能量为0，并引起死亡 
    /// </summary>
    /// <returns>检查车是否有减速器并判定是否死亡的协程</returns>
    IEnumerator coCheckEnergyToDie() 
    {
        // Keeps checking until the car dies. Once nitrogen is empty it waits two seconds and kills
        // the car with reason ENERGY only if nitrogen is still empty, so a refill within that
        // window saves it.
        while (IsAlive)
        {
            if(CurrentNitrogen<=0)
            {
                yield return new WaitForSeconds(2);
                if (CurrentNitrogen <= 0)
                    ToDie(0, DeathReason.ENERGY);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 增加荷载
    /// </summary>
    /// <param name="Value">荷载值</param>
    /// <param name="isPercent">是否是以百分比来增加的</param>
    public void AddNitrogen(float value,Boolean isPercent=false )
    {
        // With isPercent the value is a fraction of NitrogenMax, so 0.5 with a max of 80 adds 40.
        // The result is then clamped to 0..NitrogenMax, so negative values drain it without going
        // below zero.
        if (isPercent)
        {
            CurrentNitrogen += _CarConfig.NitrogenMax*value;
        }
        else
        {
            CurrentNitrogen += value;
        }
        if (CurrentNitrogen > _CarConfig.NitrogenMax)
        {
            CurrentNitrogen = _CarConfig.NitrogenMax;
        }
        else if (CurrentNitrogen < 0)
        {
            CurrentNitrogen = 0;
        }
    }
    
    /// <summary>
    /// 增加生命值
    /// </summary>
    /// <param name="Value">生命值</param>
    /// <param name="isPercent">是否是以百分比来增加的</param>
    public virtual void AddHp(float Value, Boolean isPercent = false)
    {
        // Damage (a negative Value) is dropped while the car is dead or invincible; healing is not
        // gated this way.
        if (Value < 0)
        {
            if (!IsAlive || IsInvincible > 0)
            {
                return;
            }
        }
        
        // Percent mode scales by hpMax, so -0.1 with hpMax 200 takes 20 HP. The result is then
        // clamped to 0..hpMax.
        if (isPercent)
        {
            CurrentHp += Value*_CarConfig.hpMax;
        }
        else
        {
            CurrentHp += Value;
        }
        if (CurrentHp > _CarConfig.hpMax)
        {
            CurrentHp = _CarConfig.hpMax;
        }
        else if (CurrentHp < 0)
        {
            CurrentHp = 0;
        }

        // The body's look follows the HP fraction through CarBodyControl.SetState.
        if (GetBodyControl() != null)
        {
            GetBodyControl().SetState(CurrentHp/_CarConfig.hpMax);
        }
        if (GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            BattleFieldManager.GetInstance().MainUI.RefreshHp(GetHPPercent());
            // The repeating low-HP warning plays only while the game is not over and HP is below
            // 30%. Every other call stops it.
            if (!BattleFieldManager.GetInstance().IsOver() && GetHPPercent() < 0.3f)
            {
                BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().RepeatWarning();
            }
            else
            {
                BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().StopRepeatWaring();
            }
            // Any damage to the player also starts the around warning with a value of 1.
            if (Value < 0)
            {
                BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().StartAroundWarning(1f);
            }
        }
        // The clamp above makes HP exactly zero on a lethal hit, and that kills the car. For a
        // Participant, the player car is also credited with the config's score and power bonuses,
        // and the task kill count is incremented before listeners are notified.
        if (CurrentHp == 0)
        {
            ToDie(0, DeathReason.HP);
            if (_CarControlType == DefineEnum.CarControlType.Participant)
            {
                BattleFieldManager.GetInstance().PlayerCar.AddScore(_CarConfig.ScoreAddition);
                BattleFieldManager.GetInstance().PlayerCar.AddPower(_CarConfig.PowerAddition);
                GameData.GetInstance().TaskData.Kills++;
                if (ChangeKillNumEvent != null)
                {
                    ChangeKillNumEvent(GameData.GetInstance().TaskData.Kills);
                }
            }
        }
        RefreshHpUI();
    }
    public void AddDamperToAllWhells(float damper)
    {
        // Includes inactive wheels. JointSpring is a struct, so the changed copy must be assigned
        // back for the new damper to apply.
        WheelCollider[] wheel_Arr = transform.GetComponentsInChildren<WheelCollider>(true);
        foreach (WheelCollider wheel in wheel_Arr)
        {
            JointSpring vp = wheel.suspensionSpring;
            vp.damper += damper;
            wheel.suspensionSpring = vp;

        }
    }

    /// <summary>
    /// Hook called at the end of every AddHp; it is empty here and derived cars may override it.
    /// </summary>
    protected virtual void RefreshHpUI()
    {
        
    }

    /// <summary>
    /// 获取生命值的百分比
    /// </summary>
    /// <returns>生命值百分比</returns>
    public float GetHPPercent()
    {
        // Fraction of hpMax, e.g. 50 of 200 gives 0.25. The low-HP warning and the overturn check
        // in CarBodyCollider both use it.
        return CurrentHp/_CarConfig.hpMax;
    }
    /// <summary>
    /// 补满生命
    /// </summary>
    public void FillHp()
    {
        // Sets HP to max without the damage and death logic of AddHp. The body gets its healthy
        // look, the HP bar is refreshed only for the player, and the repeating warning is stopped
        // for every car type.
        CurrentHp = _CarConfig.hpMax;
        if (GetBodyControl() != null)
        {
            GetBodyControl().SetState(1);
        }
        if (GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            BattleFieldManager.GetInstance().MainUI.RefreshHp(CurrentHp / _CarConfig.hpMax);
        }
        BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().StopRepeatWaring();

    }
    /// <summary>
    /// 增加珠宝
    /// </summary>
    /// <param name="count">珠宝数量</param>
    public void AddScore(int count)
    {
        // The item score bonus multiplies the count and the product is truncated, so 10 with
        // scoreAddition 0.25 gives 12.
        int temp = (int)(count * (1 + ItemManager.GetInstance().scoreAddition));
        GoldCount += temp;
        if (GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            BattleFieldManager.GetInstance().MainUI.AddScoreNum(temp);
        }
    }
    /// <summary>
    /// 判断车是否存活
    /// </summary>
    /// <returns>检查是否存活</returns>
    public Boolean isAlive()
    {
        return IsAlive;
    }
    /// <summary>
    /// 获取车的控制类型
    /// </summary>
    /// <returns>车的控制类型</returns>
    public DefineEnum.CarControlType GetCarControlType()
    {
        return _CarControlType;
    }

    /// <summary>
    /// 初始化车并作一定的定制化
    /// </summary>
    /// <param name="config"> 配置数据</param>
    /// <param name="Type"> 车的类型</param>
    public virtual void Init(CarConfig config, DefineEnum.CarControlType Type = DefineEnum.CarControlType.Participant,System.Action finish=null)
    {
        // Wheels, the rigidbody and BuffGroup are looked up before either branch because
        // _InitCarsValue depends on them.
        _CarConfig = config;
        _CarControlType = Type;
        SelfRigidBody = GetComponent<Rigidbody>();
        Wheels = transform.GetComponentsInChildren<WheelMoveControl>(true);
        BuffGroup = transform.Find("Buffs");
        Additions = new AdditionStruct();
        // Only an Init that finds the list empty collects child sprites, so a second Init does not
        // add the body sprites twice.
        if (DisplayModels.Count == 0)
        {
            SpriteRenderer[] models = GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < models.Length; i++)
            {
                DisplayModels.Add(models[i]);
            }
        }
        

        // With a role configured, the old role children are removed and the new one is loaded
        // asynchronously. The rest of the setup runs inside the load callback, so the car is not
        // initialized until the load returns.
        if (config.RolePrefabName != string.Empty && RoleSlot != null)
        {
            int count = RoleSlot.childCount;
            for (int i = 0; i < count; i++)
            {
                // Destroy is deferred to the end of the frame, so the children stay in place and
                // indexing up to the precomputed count remains valid.
                Destroy(RoleSlot.GetChild(i).gameObject);
            }
            string path = "Prefabs/Players/Role/" + config.RolePrefabName;
            AssetTool.Instance.LoadAsync(path, (UnityEngine.Object go) =>
            {
                GameObject obg = go as GameObject;
                if (obg != null)
                {
                    GameObject RoleTemp = Instantiate(obg);
                    RoleTemp.transform.parent = RoleSlot;
                    RoleTemp.transform.localPosition = obg.transform.localPosition;
                    RoleTemp.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    RoleTemp.transform.localScale = Vector3.one;
                    // The role's DragonModuleCtr is kept so that DestroyForce and the rigidbody
                    // toggles can reach it.
                    _DragonCtr = RoleTemp.GetComponent<DragonModuleCtr>();
                    SpriteRenderer[] models = RoleTemp.GetComponentsInChildren<SpriteRenderer>();
                    for (int i = 0; i < models.Length; i++)
                    {
                        DisplayModels.Add(models[i]);
                    }
                    _DragonCtr.Begin(RoleSlot, this, config.RoleID);
                    _InitCarsValue();

                    // The player gets a power controller and starts kinematic with its wheels off,
                    // so UseRigidBody must be called later to enable physics.
                    if (Type == DefineEnum.CarControlType.Player)
                    {
                        m_powerCtr = new CarPowerCtr(1, this);
                        UnUseRigidBody();
                    }

                    // A positive attackFrequency overrides every weapon's firing rate; zero or a
                    // negative value keeps each weapon's own rate.
                    if (config.attackFrequency > 0)
                    {
                        List<WeaponBase> WeaponGroup = GetWeapons();
                        for (int i = 0; i < WeaponGroup.Count; i++)
                        {
                            WeaponGroup[i].ResetFrequency(config.attackFrequency);
                        }
                    }
                }
                // finish runs whether or not the load produced a GameObject, but _InitCarsValue
                // runs only when it did.
                if (finish != null) finish();
            });
        }
        else
        {
            // Without a role, the same setup runs synchronously before finish.
            _InitCarsValue();
            if (Type == DefineEnum.CarControlType.Player)
            {
                m_powerCtr = new CarPowerCtr(1, this);
                UnUseRigidBody();
            }

            if (config.attackFrequency > 0)
            {
                List<WeaponBase> WeaponGroup = GetWeapons();
                for (int i = 0; i < WeaponGroup.Count; i++)
                {
                    WeaponGroup[i].ResetFrequency(config.attackFrequency);
                }
            }
            if (finish != null) finish();
        }
    }
    /// <summary>
    ///  获取车的当前配置数据
    /// </summary>
    /// <returns>配置信息</returns>
    public CarConfig GetConfig()
    {
        return _CarConfig;
    }

    /// <summary>
    /// Tears down the role controller before destroying the car object.
    /// </summary>
    public void DestroyForce()
    {
        if (_DragonCtr != null)
        {
            _DragonCtr.DestroyForce();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// >以配置数据来初始化车的所有数值
    /// </summary>
    private void _InitCarsValue()
    {
        // Each wheel is enabled and given the config's motor, brake and RPM limits, plus a back
        // reference to this car, before its own Init runs.
        for (int i = 0; i < Wheels.Length; i++)
        {
            WheelMoveControl wheel = Wheels[i];
            wheel.enabled = true;
            WheelMoveControl.StrWheelControlValue Temp=new WheelMoveControl.StrWheelControlValue();
            Temp.BaseMotor = _CarConfig.BaseMotor;
            Temp.BaseBreak = _CarConfig.BaseBreak;
            Temp.MaxRpm = _CarConfig.MaxRPM;
            wheel.SelfCar = this;
            wheel.MyValue = Temp;
            wheel.Init();
        }
        GetStateControl().Init();
        MoveControl move = GetMoveControl();  
        move.Init();
        RotateControl r = GetRotateControl();  
        r.RotateForceMax = _CarConfig.RotateForceMax;
        r.RotateForceAddition = _CarConfig.RotateForceAddition;
        r.Init();
        // The configured center of mass is applied to the Rigidbody and copied to the CenterMass
        // marker, and the marker is then hidden.
        SelfRigidBody.centerOfMass = CenterMassPoint;
        CenterMass.localPosition = new Vector3(SelfRigidBody.centerOfMass.x,SelfRigidBody.centerOfMass.y,SelfRigidBody.centerOfMass.z);
        CenterMass.gameObject.SetActive(false);
        // All runtime values reset: HP, accelerator and nitrogen go to their maxima, and gold and
        // the invincibility counter go to zero.
        IsAlive = true;
        CurrentHp = _CarConfig.hpMax;
        CurrentAccelerator = _CarConfig.AcceleratorMax;
        CurrentNitrogen = _CarConfig.NitrogenMax;
        GoldCount = 0;
        IsInvincible = 0;
        // Boss cars get no body collider, so the overturn handling in CarBodyCollider never
        // applies to them.
        if (_CarControlType != DefineEnum.CarControlType.Boss)
            _AddBodyCollider();
        GetEffectControl().SetAcceleratorEffect(true);
        IsResting = false;
    }

    public void AddPower(float powerPoint)
    {
        if (m_powerCtr == null)
        {
            return;
        }
        m_powerCtr.AddPower(powerPoint);
    }

    /// <summary>
    /// This property, Shapeshifting and SuperChange use m_powerCtr without a null check, so they
    /// expect the Player setup from Init. AddPower and _PowerCtrUpdate skip cars that have no power
    /// controller.
    /// </summary>
    public Boolean isShapeshifting
    {
        get {
            return (m_powerCtr.IsShapeshifting || m_powerCtr.IsSuperShapeshifting);
        }
    }

    /// <summary>
    /// Regular shapeshifting needs a full power bar, while SuperChange only needs the car to be
    /// alive.
    /// </summary>
    public void Shapeshifting()
    {
        if (m_powerCtr.isFullPower)
        {
            m_powerCtr.Shapeshifting(false);
        }
    }

    public void SuperChange()
    {
        if (IsAlive)
        {
            m_powerCtr.Shapeshifting(true);
        }
    }

    private void _PowerCtrUpdate()
    {
        if (m_powerCtr == null)
        {
            return;
        }
        m_powerCtr.UpdateState(Time.deltaTime);
    }

    /// <summary>
    /// Resets rotation, then turns the normal movement components and wheels on or off together.
    /// Returning to normal turns physics back on. Leaving normal mode attaches a new SpecialMoveCtr
    /// that runs for shapeshiftingDuration.
    /// </summary>
    public void ChangeMoveType(Boolean isNormal)
    {
        transform.localEulerAngles = Vector3.zero;
            GetMoveControl().enabled = isNormal;
            GetRotateControl().enabled = isNormal;
            for (int i = 0; i < Wheels.Length; i++)
            {
                Wheels[i].enabled = isNormal;
            }
        if (isNormal)
        {
            UseRigidBody();
        }
        else
        {
            if (isNormal == false)
            {
                gameObject.AddComponent<SpecialMoveCtr>().Begin(this, _CarConfig.shapeshiftingDuration);
            }
        }
    }

    public void StopSpecialMove()
    {
        // Does nothing if no SpecialMoveCtr is attached.
        SpecialMoveCtr ctr = gameObject.GetComponent<SpecialMoveCtr>();
        if (ctr != null)
        {
            ctr.SetToSleep();
        }
    }

    private void _CheackCenterMassForRot()
    {
    }

    public void ChangeCenterToBottom(Boolean state)
    {
    }
    /// <summary>
    /// 使用刚体,使车可以响应
    /// </summary>
    public void UseRigidBody()
    {
        if (GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            GameLog.Log("UseRigidBody");
        }
        // Physics stay off while either shapeshift form is active, even when this is called.
        if (isShapeshifting)
        {
            return;
        }
        SelfRigidBody.isKinematic = false;
        for (int i = 0; i < Wheels.Length; i++)
        {
            Wheels[i].ChangeWheelEnable(true);
        }
        if(_DragonCtr!=null)
            _DragonCtr.setRigibodyState(true);
    }
    /// <summary>
    /// 使用刚体,使车不响应任何作用力
    /// </summary>
    public void UnUseRigidBody()
    {
        if (GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            GameLog.Log("UnUseRigidBody");
        }

        // Rotation is zeroed before the body becomes kinematic, so the car freezes upright.
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        SelfRigidBody.isKinematic = true;
        for (int i = 0; i < Wheels.Length; i++)
        {
            Wheels[i].ChangeWheelEnable(false);
        }
        if (_DragonCtr != null)
            _DragonCtr.setRigibodyState(false);
    }

    public Rigidbody  GetRigidBody()
    {
        return SelfRigidBody;
    }

    /// <summary>
    /// 变更模型的表现
    /// </summary>
    /// <param name="display"> 是否表现</param>
    public void ChangeMainDisplay(bool display)
    {
        for (int i = 0; i < DisplayModels.Count; i++)
        {
            // Unity's null check skips renderers that have been destroyed.
            if (DisplayModels[i])
                DisplayModels[i].gameObject.SetActive(display);
        }
    }
    /// <summary>
    /// 切换车辆开火状态
    /// </summary>
    /// <param name="state">开火or不开火</param>
    /// <param name="direction"></param>
    public void ChangeFire(bool state, int direction = 1)
    {
        if (!IsAlive)
        {
            return;
        }
        List<WeaponBase> WeaponGroup = GetWeapons();
        for (int i = 0; i < WeaponGroup.Count; i++)
        {
            // When firing starts, only weapons that match the current form fire: super weapons
            // while IsShapeshifting, regular ones otherwise. Stopping fire reaches every weapon.
            if (state)
            {
                if (m_powerCtr != null && m_powerCtr.IsShapeshifting)
                {
                    if (WeaponGroup[i].isSuperWeapon)
                    {
                        WeaponGroup[i].ChangeFire(state, direction);
                    }
                }
                else
                {
                    if (!WeaponGroup[i].isSuperWeapon)
                    {
                        WeaponGroup[i].ChangeFire(state, direction);
                    }
                }
            }
            else
            {
                WeaponGroup[i].ChangeFire(state, direction);
            }
        }
    }

    /// <summary>
    /// 持续攻击接口函数
    /// </summary>
    /// <param name="state">是否进行持续射击</param>
    public void ChangeToDraw(bool state, int direction = 1)
    {
        if (!IsAlive)
        {
            // A dead car also switches off the battlefield DBP's drawing before returning.
            BattleFieldManager.GetInstance().DBP.DrawEnabled = false;
            return;
        }
        List<WeaponBase> WeaponGroup = GetWeapons();
        for (int i = 0; i < WeaponGroup.Count; i++)
        {
            WeaponGroup[i].ChangeToDraw(state, direction);
        }
    }

    public void FireWithDirection(Vector3 TargetScenePos)
    {
        if (!IsAlive)
        {
            return;
        }
        List<WeaponBase> WeaponGroup = GetWeapons();
        
        for (int i = 0; i < WeaponGroup.Count; i++)
        {
            WeaponGroup[i].FireWithDirection(TargetScenePos);
        }
    }

    /// <summary>
    /// 当UI按钮起到开火作用的时候调用的函数状态，切换车辆的攻击状态，伤害、射速、出弹口数量等等
    /// </summary>
    public void FireWithButton()
    {
        if (!IsAlive)
        {
            return;
        }
        List<WeaponBase> WeaponGroup = GetWeapons();
        for (int i = 0; i < WeaponGroup.Count; i++)
        {
            WeaponGroup[i].FireWithButton();
        }
    }
    /// <summary>
    /// 武器死亡主体
    /// </summary>
    /// <param name="TimeLater">死亡延迟时间</param>
    /// <param name="reason">死亡原因</param>
    public virtual void ToDie(float TimeLater = 0, DeathReason reason = DeathReason.HP)
    {
        if (!IsAlive)
        {
            return;
        }
        // In the guide run of scene 201 the player cannot die; the car is revived instead.
        if (_CarControlType == DefineEnum.CarControlType.Player && CInstance<DataManager>.GetInstance().SceneID == 201 && GameData.GetInstance().IsGuide)
        {
            ReLive();
            return;
        }
        // Firing is stopped before IsAlive is cleared because ChangeFire returns early on a dead
        // car.
        ChangeFire(false);
        IsAlive = false;
        GetStateControl().ChangeState(DefineEnum.PlayerState.Die);
        UnUseRigidBody();
        GetRotateControl().ChangeRotateState(false);
        GetEffectControl().CloseAllTailGas();
        List<WeaponBase> WeaponGroup = GetWeapons();
        for (int i = 0; i < WeaponGroup.Count; i++)
        {
             WeaponGroup[i].GetModel().gameObject.SetActive(false);
        }
        //爆炸
        GetEffectControl().Bomb(transform.position);
        //死亡动画特效 
        GetEffectControl().DestoryAnim(transform.position);
        if (_CarControlType == DefineEnum.CarControlType.Player)
        {
            cachedDeathReason = reason;
            BattleFieldManager.GetInstance().MainCamera.Shake(2f,1f );

            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.gameObject.AddComponent<SmoothFollowWithCameraBumper>().ZoomIn();
            ChangeMainDisplay(false); 
            if (reason == DeathReason.HP || reason == DeathReason.OVER_TURNED)
            {
                // Deaths by HP or overturning may offer a revive. When GetPersonal(8) reports the
                // reborn step, time is paused and a prompt opens with ReLive and coGameOver as its
                // two outcomes. Otherwise, and for every other reason, the game ends at once.
                CInstance<GameManager>.GetInstance().GetPersonal(8, (int persionid) =>
                {
                    if (persionid == (int)DefineEnum.PersionStepState.reborn)
                    {
                        Time.timeScale = 0;
                        CInstance<GameManager>.GetInstance().OpenUIGif(300010, ReLive, coGameOver, (GameObject go) =>
                        {
                            Gif = go;
                        }, -1);
                    }
                    else
                    {
                        coGameOver();
                    }
                });
            }
            else
            {
                coGameOver();
            }
            
            BattleFieldManager.GetInstance().MainUI.GetWarningCtrl().StopRepeatWaring();
        }
        else
        {
            // Other cars count toward the kill condition unless they overturned. They are then
            // removed from the battlefield and destroyed after TimeLater seconds.
            if (reason != DeathReason.OVER_TURNED)
            {
                BattleFieldManager.GetInstance().CompleteCondition.Callback_KillTheEnemy();
            }
            
            BattleFieldManager.GetInstance().RemoveRobot(this);
            BattleFieldManager.GetInstance().MainCamera.Shake();
            Destroy(transform.gameObject, TimeLater);
        }
    }

    public void Renascence()
    {
        // During the blink the car counts as dead and resting, so it takes no damage and cannot
        // fire. It is lifted 2 units, moved to z 0 and set upright.
        IsResting = true;
        IsAlive = false;
        transform.position = new Vector3(transform.position.x,transform.position.y+2,0);
        transform.localEulerAngles = Vector3.zero;
        // The body sprites and each weapon's sprites blink on separate DisplayControl components,
        // and each one has Renascence_CallBack as its callback.
        gameObject.AddComponent<DisplayControl>().PlayerTwinkle(0.2f,4,Renascence_CallBack,DisplayModels);
        List<WeaponBase> WeaponGroup = GetWeapons();
        for (int i = 0; i < WeaponGroup.Count; i++)
        {
            SpriteRenderer[] models = WeaponGroup[i].GetModel().GetComponentsInChildren<SpriteRenderer>();
            List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
            for (int j = 0; j < models.Length; j++)
            {
                spriteRenderers.Add(models[j]);
            }
            WeaponGroup[i].gameObject.AddComponent<DisplayControl>().PlayerTwinkle(0.2f, 4, Renascence_CallBack, spriteRenderers);
        }
        if (_CarControlType == DefineEnum.CarControlType.Player)
        {
            BattleFieldManager.GetInstance().PlayerCtr.NitrogenStop();
        }
        GetEffectControl().SetAcceleratorEffect(true);
    }

    private void Renascence_CallBack()
    {
        // Several blink components call back here; the IsAlive check lets only the first one
        // restore the car.
        if (IsAlive)
        {
            return;
        }
        IsResting = false;
        IsAlive = true;
        BattleFieldManager.GetInstance().MainUI.changeOperationState(true);
        UseRigidBody();
    }

    public void coGameOver()
    {
        // Undoes the pause set by the revive prompt and removes the prompt. It then disables the
        // controls and ends the battle with the cached reason.
        Time.timeScale = 1; 
        if (Gif != null)
        {
            Destroy(Gif);
        }
        BattleFieldManager.GetInstance().MainCamera.SetStopOfEnd();
        BattleFieldManager.GetInstance().MainUI.changeOperationState(false);
        BattleFieldManager.GetInstance().GameOver(cachedDeathReason, false);
    }

    public void ReLive()
    {
        // Order matters: Renascence clears IsAlive for the blink, and FillHp then restores HP so
        // the car comes back at full health when the blink ends.
        Time.timeScale = 1;
        ChangeMainDisplay(true);
        Renascence();
        FillHp();
        CInstance<BattleFieldManager>.GetInstance().PlayerCtr.gameObject.AddComponent<SmoothFollowWithCameraBumper>().ZoomOut();
    }
    /// <summary>
    /// 增加一个buff
    /// </summary>
    /// <param name="AdditionType">buff类型</param>
    /// <param name="Value">buff值</param>
    /// <param name="Duration">buff持续时间</param>
    public void AddBuff(DefineEnum.AdditionTypeOfCar AdditionType, float Value, float Duration)
    {
        // Each buff gets its own GameObject under BuffGroup, named after its type, and BuffControl
        // receives the car, value and duration.
        GameObject NewBuff = new GameObject();
        NewBuff.transform.parent = BuffGroup;
        NewBuff.name = AdditionType.ToString();
        BuffControl b = NewBuff.AddComponent<BuffControl>();
        b.Init(this, AdditionType, Value, Duration);
    }
    /// <summary>
    /// 设置中弹后的无敌效果
    /// </summary>
    /// <param name="state">是否无敌</param>
    public void SetInvincible(bool state)
    {
        // Calls must be paired. An unmatched false drives the counter below zero, which is logged
        // as an error.
        if (state)
        {
            IsInvincible++;
        }
        else
        {
            IsInvincible--;
        }
        if (IsInvincible < 0)
        {
            Debug.LogError("IsInvincible is error:  " + IsInvincible);
        }
    }
}
