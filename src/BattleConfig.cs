/*
 * Builds the battle setup for one player car and role. The constructor reads level-up rows and
 * base rows from LocalData tables, folds them into a CarConfig, applies the role's starting bonus,
 * and copies map asset paths for the current scene. Construction has side effects: it pushes gold
 * and score bonuses into ItemManager and registers the new object as BattleFieldManager's
 * battleConfig. The boss queries read the scene from DataManager again each time and overwrite
 * SceneId as they go.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class BattleConfig
{
    //所有战斗相关的路径列表
    public List<string> ParticipantsPath;
    public string PlayerCarPrefabPath = "";
    public string BackGroundPath = "";       //背景路径
    public string TerrainPath = "";          //地形路径
    public string BackgroundMusicPath = "";			//背景音乐
    public string WeatherEffectPath = "";    //天气控制器路径
    public float[] EndlessMapRule;
    public bool IsBackgroundRoll;
    public Vector2 RandomRobotPlaneCD;
    public int SceneId;
    public string TargetTip;
    public float ScoreToGold;   //分数转换金币比例
    public float DistanceToGold; 
    private bool isExist;

    //自身载具配置
    private CarConfig _playerConfig;
    /// <summary>
    /// 自身载具配置
    /// </summary>
    public CarConfig PlayerConfig {
        get { return _playerConfig; }
    }

	#region Distructor Method
    /// <summary>
    /// The level-up tables are named from the data's id plus a suffix, with the row chosen by
    /// level, while the car and role base tables are keyed by staticId. Float columns are parsed
    /// with the invariant culture so a '.' decimal reads the same under any device locale.
    /// </summary>
    public BattleConfig(BaseData _carData, BaseData _roleData)
    {
		
        NativeDataOfBattle.GetInstance();
        int carId = _carData.staticId;
        Dictionary<string, string> _carConfig = LocalData.GetTableLine("car", carId.ToString());
        int carLevel = _carData.Level;
        int carIdFromData = _carData.id;
        var _cLevupData = LocalData.GetTableLine(carIdFromData.ToString() + "CarLvUp", carLevel.ToString());
        float acceleration = float.Parse(_cLevupData["acceleration"], CultureInfo.InvariantCulture);
        int Attack = int.Parse(_cLevupData["attack"]);
        float maxSpeed = float.Parse(_cLevupData["maxSpeed"], CultureInfo.InvariantCulture);
        int pointAdd = int.Parse(_cLevupData["pointAdd"]);
        int goldAdd = int.Parse(_cLevupData["goldAdd"]);
        var _carConfigTable = LocalData.GetTableLine("car", carId.ToString());
        int _rotateAddition = int.Parse(_carConfigTable["rotateAddition"]);
        int _rotateSpeedMax = int.Parse(_carConfigTable["rotateSpeedMax"]);
        float _attackFrequency = float.Parse(_carConfigTable["attackFrequency"], CultureInfo.InvariantCulture);
        string _spriteUIName = _carConfigTable["sideImg"];
        int roleId = _roleData.staticId;
        int roleLevel = _roleData.Level;
        int roleIdFromData = _roleData.id;
        var _rLevupData = LocalData.GetTableLine(roleIdFromData.ToString() + "roleLvUp", roleLevel.ToString());
        int mHp_R = int.Parse(_rLevupData["maxHP"]);
        int pAdd = int.Parse(_rLevupData["pointAdd"]);
        int gAdd = int.Parse(_rLevupData["goldAdd"]);
        float cTime = float.Parse(_rLevupData["changeTime"], CultureInfo.InvariantCulture);
        var _roleConfigTable = LocalData.GetTableLine("role", roleId.ToString());
        string rolePrefabName = _roleConfigTable["warModel"];
        int _startWithItemType = int.Parse(_roleConfigTable["specialEffectID"]);
        float _startWithItemCount = float.Parse(_roleConfigTable["specialEffectNum"], CultureInfo.InvariantCulture);

        _playerConfig = new CarConfig();
        _playerConfig.CarID = carId;
        _playerConfig.RoleID = roleId;
        _playerConfig.CarImg = _spriteUIName;
        _playerConfig.RolePrefabName = rolePrefabName;
        _playerConfig.hpMax = mHp_R;
        _playerConfig.acceleration = acceleration;
        _playerConfig.Attack = Attack;
        _playerConfig.maxSpeed = maxSpeed;
        // Car and role percent bonuses are added together and turned into a fraction, e.g.
        // pointAdd 10 and pAdd 5 give 0.15.
        float scoreAdd = (float)(pointAdd + pAdd) / 100;
        float goldAdd_ = (float)(goldAdd + gAdd) / 100;
        // ItemManager stores each value only while it is still -1, which Clear sets; a fresh
        // ItemManager holds 0, so these values are kept only after a Clear.
        CInstance<ItemManager>.GetInstance().SetAddition(goldAdd_, scoreAdd);
        _playerConfig.shapeshiftingDuration = cTime;
        _playerConfig.RotateForceAddition = _rotateAddition;
        _playerConfig.RotateForceMax = _rotateSpeedMax;
        _playerConfig.attackFrequency = _attackFrequency;
        // The role's special effect either adjusts a stat by specialEffectNum or names a skill to
        // grant at the start; ids not listed here change nothing.
        switch (_startWithItemType)
        {
            case 2://2变身冷却减少x秒
                // The count is added to the duration as it stands, e.g. 3 turns 10 into 13.
                _playerConfig.shapeshiftingDuration += _startWithItemCount;
                break;
            case 3://3爬坡回血百分比，每5秒
                // Percent values become fractions, e.g. 20 gives 0.2; ItemHp multiplies its
                // healing by 1 plus this value.
                _playerConfig.hpRecover = _startWithItemCount / 100;
                break;
            case 1://1初始氮气百分比，每5秒爬坡回氮气1%
                _playerConfig.powerRecoverAddition = _startWithItemCount / 100;
                break;
            case 6:
                // Only the skill name is stored here; ItemTransition later passes it to
                // BattleSkillManager with a count of 1.
                _playerConfig.startWithItem = "Skill01";//6开局1级箱子探测器×个                
                break;
            case 5:
                _playerConfig.startWithItem = "Skill03";//#5开局1级坦克×个
                break;
            case 4:
                _playerConfig.startWithItem = "Skill02";//4开局1级地雷×1
                break;
            default:
                break;
        }
        // Map paths come from whatever scene DataManager holds at the moment of construction.
        GetPathBySceneId();
        EndlessMapRule = new float[] { 90000000f, 500000000f, 700000000, 1000000000f };
        RandomRobotPlaneCD = GameSetting.Instance.RobotPlaneCD;
        ScoreToGold = 0.5f;
        DistanceToGold = 0.5f;

        // Registering last means the manager only ever receives a fully filled config.
        CInstance<BattleFieldManager>.GetInstance().battleConfig = this;
    }
	
	~BattleConfig()
	{
		_playerConfig = null;
	}
    #endregion

    #region Other Method

    /// <summary>
    /// 是否存在配置
    /// </summary>
    /// <returns></returns>
    public bool IsExist()
    {
        return isExist;
    }

    /// <summary>
    /// 从地图数据里获取地图所有路径
    /// </summary>
    private void GetPathBySceneId()
    {
        SceneId = CInstance<DataManager>.GetInstance().SceneID;
        // Asset paths and the win-condition text are copied straight from this scene's map entry.
        var mapData = CInstance<DataManager>.GetInstance().read.MapDict[SceneId];
        TerrainPath = mapData.roadImg;
        BackGroundPath = mapData.backImg;
        BackgroundMusicPath = mapData.backgroundMusicPath;
        WeatherEffectPath = mapData.weatherImg;
        TargetTip = mapData.winCondition;
        // Only the exact lowercase string "yes" turns rolling on; any other value leaves the
        // default false.
        if (mapData.backgroundroll == "yes"){
			IsBackgroundRoll = true;
		}
    }

    /// <summary>
    /// 获取Boss出现的距离间隔
    /// </summary>
    /// <returns></returns>
    public float GetBossDistanceInterval()
    {
        // Reads the current scene again instead of using the stored SceneId, and refreshes that
        // field as a side effect.
        SceneId = CInstance<DataManager>.GetInstance().SceneID;
        var md = CInstance<DataManager>.GetInstance().read.MapDict[SceneId];
        return md.bossDistance;
    }

    public string GetBossPath()
    {
        string _path = string.Empty;
        // Challenge mode uses the scene's boss prefab and endless mode the boss data from
        // BattleFieldManager; distance mode and any other mode give an empty path.
        if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.CHALLENGE_MODE)
        {
            SceneId = CInstance<DataManager>.GetInstance().SceneID;
            var mapData = CInstance<DataManager>.GetInstance().read.MapDict[SceneId];
            _path = mapData.bossPrefabPath;
        }
        else if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.DISTANCE_MODE)
        {
            return string.Empty;
        }
        else if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.ENDLESS_MODE)
        {
            _path = CInstance<BattleFieldManager>.GetInstance().GetBossData().Path;
        }
        return _path;
    }
    #endregion
}
