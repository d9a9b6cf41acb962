/*
 * Spawns enemy robot cars as the player advances along a map. Init loads the current scene's robot
 * map config and sets the first distance threshold; each frame, once the player's x passes it, one
 * robot is chosen by weighted roll from the current range's list and spawned 60 units ahead, then
 * the threshold moves on by the range's interval. Coroutines started in Start add a robot behind
 * the player every 25 seconds and fire a participant skill at random delays. Spawning is skipped
 * while MainUI reports a boss running, and CreateBoss builds the boss at the terrain's boss
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RobotCreate : MonoBehaviour 
{
    private const bool FIRSTCREATEBOSS = false;

    /// <summary>
    /// x and y are the shortest and longest delay in seconds between participant skill uses.
    /// </summary>
    private Vector2 RobotPlaneItemCD;
    void Start()
    {
        RobotPlaneItemCD = CInstance<BattleFieldManager>.GetInstance().battleConfig.RandomRobotPlaneCD;
        StartCoroutine(_RobotPlaneItem());    
        
        StartCoroutine(coRandomCreateRobotBehindPlayer());

    }
    /// <summary>
    /// Player transform cached on the first _GetPlayer call that finds a player car.
    /// </summary>
    private Transform PlayerCar;


    /// <summary>
    /// Index shared by MapConfig's Range, Interval and RobotList; NextDistancePoint advances it.
    /// </summary>
    private int RangeIndex;

    private RobotOfMapConfig MapConfig;

    /// <summary>
    /// Spawn count that offsets sorting orders; wraps to 0 after passing 150.
    /// </summary>
    int RobotCreateCount = 0;

    void Update()
    {
        _CheackDistance();
    }

    /// <summary>
    /// 获取玩家
    /// </summary>
    /// <returns></returns>
    private Transform _GetPlayer()
    {
        if (PlayerCar == null)
        {
            if (CInstance<BattleFieldManager>.GetInstance().PlayerCar == null)
            {
                return null;
            }
            PlayerCar = CInstance<BattleFieldManager>.GetInstance().PlayerCar.transform;
        }
        return PlayerCar;
    }
 
    /// <summary>
    /// 检查车车的位置
    /// </summary>
    private void _CheackDistance()
    {
        // Nothing spawns until Init has loaded a map config.
        if (MapConfig == null)
        {
            return;
        }
        if (MapConfig.Range.Count == 0)
        {
            return;
        }
        Transform PlayerCar = _GetPlayer();
        if (PlayerCar == null)
        {
            return;
        }
        if (PlayerCar.position.x >= CreatePoint)
        {
            List<Vector2> RobotList = MapConfig.RobotList[RangeIndex];
            float LastChaoe = 0;
            // Each entry's x is a cumulative upper bound out of 10000 and y the robot id. With
            // entries (3000, 1), (7000, 2), (10000, 3), a roll of 5000 misses the first, falls in
            // [3000, 7000) and spawns robot 2; the last entry is taken whenever earlier ones miss.
            int random = Random.Range(0, 10000);
            for (int i = 0; i < RobotList.Count; i++)
            {
                Vector2 Item = RobotList[i];
                if (i == (RobotList.Count -1))
                {
                    _CreateRobot((int)Item.y);
                    break;
                }
                if (random >= LastChaoe && random < Item.x)
                {
                    _CreateRobot((int)Item.y);
                    break;
                }
                else
                {
                    LastChaoe = Item.x;
                }
            }
            // One robot spawns per crossing, even when the player has passed several thresholds at
            // once.
            NextDistancePoint();
        }
    }


    IEnumerator coRandomCreateRobotBehindPlayer()
    {
        while (true)
        {
            // Waits first, so the earliest behind-the-player spawn comes 25 seconds after Start.
            yield return new WaitForSeconds(25);
            if (CInstance<BattleFieldManager>.GetInstance().MainUI.IsBossRuning() == false)
            {
                //只在比较靠近玩家的情况下创建
                if (PlayerCar.transform.position.x > 20)
                {
                    List<Vector2> RobotList = MapConfig.RobotList[RangeIndex];
                    // A uniform pick across the current range's list, ignoring the weights.
                    int randRobotId = Random.Range(0, RobotList.Count);
                    _CreateRobot((int)RobotList[randRobotId].y,true);
                }
            }
        }
    }


    /// <summary>
    /// 创建机器人 临时
    /// </summary>
    /// <param name="robotId"></param>
    /// <returns></returns>
    private void _CreateRobot(int robotId, bool isBehindPlayer = false)
    {
        //改成BOSS战不创建怪
        if (CInstance<BattleFieldManager>.GetInstance().MainUI.IsBossRuning())
        {
            return;
        }


        // Counted before _InitZorder so each robot gets its own sorting band.
        RobotCreateCount ++;

        Transform PlayerCar = _GetPlayer();
        RobotConfig config = NativeDataOfBattle.GetInstance().RobotData.GetRobotById(robotId);
        var robot = GameObject.Instantiate(AssetTool.LoadByPath(config.PrefabPath)) as GameObject;
        robot.transform.parent = this.transform;
        robot.transform.localRotation = Quaternion.Euler(Vector3.zero);

        var car = robot.GetComponentInChildren<CarBase>();
        // The weapon id is kept as a string in the config and parsed here.
        car.GetWeaponControl().AddWeapon(int.Parse(config.WeaponId), true);

        _InitZorder(car);

        CarConfig carConfig = new CarConfig();
        carConfig.hpMax = config.Hp;
        carConfig.ScoreAddition = config.ScoreAddition;
        carConfig.PowerAddition = config.PowerAddition;
        carConfig.AIMaxSpeed = config.SpeedMax;
        car.Init(carConfig, DefineEnum.CarControlType.Participant);

        //必然加速跑
        car.GetMoveControl().Accelerator();

        //机器人管理器
        CInstance<BattleFieldManager>.GetInstance().AddRobot(car);
        //控制类型
        robot.AddComponent<ParticipantControl>().Init(config.CDTime);
        //修改所有机器人层级
        Transform[] childList = robot.GetComponentsInChildren<Transform>();
        // Every child moves to the participant layer, which bullets treat as a car hit;
        // LayerMaskControl components are reset only after this change.
        foreach (Transform child in childList)
        {
            child.gameObject.layer = LayerMask.NameToLayer(DefineLayerName.ParticipantLayerName);
        }
        LayerMaskControl[] Tempscrips = robot.GetComponentsInChildren<LayerMaskControl>();
        for (int i = 0; i < Tempscrips.Length; i++)
        {
            Tempscrips[i]._Reset();
        }

        // 60 units ahead, or behind when isBehindPlayer, and 30 up; a 50-unit downward ray then
        // drops it to 1 unit above terrain, or it stays at that point when nothing is hit.
        Vector3 CreatePos = isBehindPlayer ? new Vector3(PlayerCar.transform.position.x - 60, PlayerCar.position.y + 30, 0) : new Vector3(PlayerCar.transform.position.x + 60, PlayerCar.position.y + 30, 0);
        RaycastHit hit;
        bool isCol = Physics.Raycast(CreatePos, -Vector3.up, out hit, 50f, LayerMask.GetMask(DefineLayerName.TerrainLayerName));
        if (isCol)
        {
            robot.transform.position = hit.point + new Vector3(0, 1, 0);
        }
        else
        {
            robot.transform.position = CreatePos;
        }
    }


     private void _InitZorder(CarBase robot)
    {
        var sprites = robot.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; ++ i)
        {
            // Robot base plus 10 per spawn plus the sprite's own order: the third robot with a
            // sprite at order 2 gets Robot + 32.
            sprites[i].sortingOrder = (int)DefineEnum.DisplayZorder.Robot + RobotCreateCount * 10 + sprites[i].sortingOrder;
        }
        Spine.Unity.SkeletonAnimation[] anis = robot.GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();
        for (int i = 0; i < anis.Length; ++ i)
        {
            var p = anis[i].GetComponent<Renderer>();
            p.sortingOrder = (int)DefineEnum.DisplayZorder.Robot + RobotCreateCount * 10 + p.sortingOrder;
        }

        // The reset comes after the offset is used, so the largest offset is 151 * 10 = 1510.
        if (RobotCreateCount > 150)
        {
            RobotCreateCount = 0;
        }
    }


    private float CreatePoint;
    /// <summary>
    /// 执行初始化
    /// </summary>
    public void Init()
    {
        int CurrentScenId = CInstance<BattleFieldManager>.GetInstance().battleConfig.SceneId;
        MapConfig = NativeDataOfBattle.GetInstance().MapForRobotData.MapDic[CurrentScenId];
        RangeIndex = 0;
        CreatePoint = 0;
        RobotCreateCount = 0;
        NextDistancePoint();
        CInstance<BattleFieldManager>.GetInstance().RobotControl = this;
    }
    
    
    private void NextDistancePoint()
    {
        // With Range[0].y 100 and intervals 30 then 20, thresholds run 30, 60, 90; 120 passes 100,
        // so the next range begins at 100 + 20 = 120.
        CreatePoint += MapConfig.Interval[RangeIndex];
        if (CreatePoint > MapConfig.Range[RangeIndex].y)
        {
            //存在下一个区间
            RangeIndex++;
            CreatePoint = MapConfig.Range[RangeIndex - 1].y + MapConfig.Interval[RangeIndex];
        }
    }

    /// <summary>
    /// The boss is parented under this object, started with its own max hp at the terrain's boss
    /// position and registered with the battlefield like a robot.
    /// </summary>
    public void CreateBoss()
    {
		Vector3 pos = CInstance<BattleFieldManager>.GetInstance().TerrainCreateCtrl.GetBossPos();
        GameObject prefabBoss = CInstance<BattleFieldManager>.GetInstance().GetBossPrefab();
        GameObject bossObj = Instantiate(prefabBoss);
        bossObj.transform.parent = this.transform;

        CarConfig carConfig = new CarConfig();
        CarBoss boss = bossObj.GetComponent<CarBoss>();
        carConfig.hpMax = boss.GetBossMaxHp();
        if (boss != null)
        {
            boss.Init(carConfig, pos, DefineEnum.CarControlType.Boss);
        }
        CInstance<BattleFieldManager>.GetInstance().AddRobot(boss);
    }

    /// <summary>
    /// 随机出现无人机炸弹
    /// </summary>
    /// <returns></returns>
    private IEnumerator _RobotPlaneItem()
    {

        // A new delay between the configured shortest and longest each cycle.
        float randomTime = Random.Range(RobotPlaneItemCD.x, RobotPlaneItemCD.y);

        yield return new WaitForSeconds(randomTime);
        if (CInstance<BattleFieldManager>.GetInstance().MainUI.IsBossRuning() == false)
        {
            CInstance<BattleSkillManager>.GetInstance().UseSkillForce(DefineEnum.CarControlType.Participant);
        }

        // Restarts itself instead of looping, so each cycle runs as a new coroutine.
        StartCoroutine(_RobotPlaneItem());

    }

}
