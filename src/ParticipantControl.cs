/*
 * Drives an automatic combat car by where it sits along x relative to the player's car. Init must
 * be called first, because it finds the child CarBase and its Rigidbody. While the car trails the
 * player by more than 30 units, it is moved kinematically. Within 30 units, physics is restored
 * and the car drives and may fire. _CheackFireCDTime ends each shot when its cooldown runs out,
 * and _UnderTheTerrain kills and moves a car that has fallen far below the player.
 */
using UnityEngine;

/// <summary>
/// 自动战斗的车
/// </summary>
public class ParticipantControl : MonoBehaviour {

    private Transform _palyerTrm;
    private Transform PlayerTransform
    {
        get
        {
            if (_palyerTrm == null)
            {
                try
                {
                    // The player transform is cached once it is found. Any exception from the
                    // manager lookup is swallowed, so the property returns null and the distance
                    // check skips that frame.
                    _palyerTrm = CInstance<BattleFieldManager>.GetInstance().PlayerCar.transform;
                }
                catch { }
            }
            return _palyerTrm;            
        }
    }

    CarBase SelfCar;
    Rigidbody SelfBody;

    /// <summary>
    /// 不追踪玩家，沿X轴匀速行驶时的速度
    /// </summary>
    public float SpeedUnRigibody=50f;

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        _CheackDistanceWithPlayer();
        _CheackFireCDTime();
	}

    /// <summary>
    /// 检查和玩家之间的距离
    /// 超过30 关闭刚体
    /// 小于30检查攻击距离 小于30 和当前战斗间隔
    /// </summary>
    void _CheackDistanceWithPlayer()
    {
        // A Unity object converts to false when it is null or destroyed.
        if (!SelfBody || !PlayerTransform)
        {
            return;
        }

        // Example: at self x 100 and player x 140 the gap is 40. The car turns physics off and
        // moves forward by SpeedUnRigibody·deltaTime, held 5 units above the player at z 0. A car
        // more than 30 units ahead gets no movement from this branch.
        if (Mathf.Abs(SelfBody.transform.position.x-PlayerTransform.position.x)>30f)
        {
            if (SelfBody.transform.position.x<PlayerTransform.position.x)
            {
                _SetRigibodyState(false);
                SelfBody.transform.position = new Vector3(SelfBody.transform.position.x + SpeedUnRigibody*Time.deltaTime,PlayerTransform.position.y + 5,0);
            }
        }
        else
        {
            _SetRigibodyState(true);
            if (SelfBody.transform.position.x<PlayerTransform.position.x)
            {
                // Firing is switched on only while the car is behind the player by less than 30
                // units. Ahead of the player, _Attack is asked to stop firing.
                if (SelfBody.transform.position.x > PlayerTransform.position.x-30)
                {
                    _Attack(true, 1);
                }
                else
                {
                    _Attack(false, 1);
                }
            }
            else
            {
                _Attack(false, 1);
            }
            SelfCar.GetMoveControl().ChangeMove(true);

        }
        _UnderTheTerrain();
    }
    /// <summary>
    /// 是否使用刚体
    /// </summary>
    private bool UseRigibody;
    void _SetRigibodyState(bool state)
    {
        // The method only acts when the state changes, so the rotation and velocity reset happen
        // once per switch and not every frame.
        if (UseRigibody==state)
        {
            return;
        }
        UseRigibody = state;

        // The body is made kinematic while physics is off, so setting the position directly is not
        // overridden by the physics step.
        SelfBody.isKinematic = !UseRigibody;
        SelfBody.transform.localRotation = Quaternion.Euler(Vector3.zero);
        SelfBody.velocity = Vector3.zero;
    }

    void _UnderTheTerrain()
    {
        // A car more than 10 units below the player is killed as overturned. It is then placed 20
        // units from the player on the side it was on, 10 units up.
        if (SelfBody.transform.position.y < PlayerTransform.position.y - 10)
        {
            SelfCar.ToDie(0, DeathReason.OVER_TURNED);
            if (SelfBody.transform.position.x < PlayerTransform.position.x)
            {
                SelfBody.transform.position = new Vector3(PlayerTransform.position.x - 20, PlayerTransform.position.y + 10, SelfBody.transform.position.z);
            }
            else {
                SelfBody.transform.position = new Vector3(PlayerTransform.position.x + 20, PlayerTransform.position.y + 10, SelfBody.transform.position.z);
            }
        }
    }

    /// <summary>
    /// 发射后的CD时间
    /// </summary>
    private float Config_AttackCDTime;
    /// <summary>
    /// CD计时器
    /// </summary>
    private float AttackCDTimeCount;
    /// <summary>
    /// 是否发射
    /// </summary>
    private bool Attacking;
    void _Attack(bool state,int direction)
    {
        // Only one fire command is sent per cooldown. Later calls, including requests to stop, are
        // ignored until _CheackFireCDTime clears Attacking.
        if (Attacking)
        {
            return;
        }
        AttackCDTimeCount = Config_AttackCDTime;
        SelfCar.ChangeFire(state, direction);
        Attacking = true;
    }
    void _CheackFireCDTime()
    {
        if (!Attacking)
        {
            return;
        }

        if (AttackCDTimeCount>0)
        {
            AttackCDTimeCount -= Time.deltaTime;
        }
        // This is a separate check, not an else, so a cooldown of zero ends on the first frame it
        // is checked.
        if (AttackCDTimeCount<=0)
        {
            Attacking = false;
            SelfCar.ChangeFire(false, 1);
        }
    }

    public void Init(float AttackCDTime)
    {
        // The cooldown arrives in milliseconds; Init(500) gives 0.5 s.
        Config_AttackCDTime = AttackCDTime / 1000f;
        Attacking = false;

        SelfCar = GetComponentInChildren<CarBase>();
        SelfBody = SelfCar.GetComponent<Rigidbody>();

        SelfCar.SetToParticipan();

        // UseRigibody starts out matching the body's current kinematic flag, so the first
        // _SetRigibodyState call with the same state returns early.
        UseRigibody = !SelfBody.isKinematic;
    }
}
