using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's profile and the store of owned cars, weapons and tracks. There is no server: each
/// part is kept on this machine in a save file written through LsTools. read holds the JSON tables.
/// </summary>
public class DataManager : CInstance<DataManager>
{
    private const string UserPath = "userDate.json";
    private const string CarPath = "carDict.json";
    private const string WeaponPath = "weaponDict.json";
    private const string LevelPath = "levelDict.json";

    /// <summary>
    /// Profile keys read by PlayerData.SetJsonData that hold whole numbers; a first run starts
    /// them at 0.
    /// </summary>
    private static readonly string[] UserIntKeys = { "money", "gold", "guidance", "DailyIsReward", "month",
        "dayOfMonth", "DayCount", "monthIsReward", "monthRewardCount", "monthisBuy", "dailyRewardCount",
        "isBuyCheshen", "isBuyYimao", "gameMode", "ButtonName", "GifSort", "PriceType", "ButtonClickScan",
        "RoleToBack", "BattleToChoose", "BattleOver", "BattleRevive", "BattleFly", "YiMao", "FingerIsShow",
        "FingerIsMiddle", "MscIsShow", "PriceMscIsShow", "EndLessToChoose", "ButtonPriceShow", "IsOnTrial",
        "GuideGif" };

    public ReadCar read;

    public int SceneID;

    public GameMode mode;

    public PlayerData playerData = new PlayerData();

    public JsonData userDate;

    public JsonData carData;

    public JsonData weaponDate;

    public JsonData levelData;

    public List<WeaponEntry> weaponList = new List<WeaponEntry>();

    public List<MapData> mapList = new List<MapData>();

    public bool IsClickGold;

    private List<CarData> carList = new List<CarData>();

    /// <summary>
    /// Every purchase goes through the pay SDK.
    /// </summary>
    public bool UseSDKPay
    {
        get { return true; }
    }

    /// <summary>
    /// The car in play.
    /// </summary>
    public CarData SeleteCar
    {
        get { return GetCarIdByState(); }
    }

    void Awake()
    {
        read = new ReadCar();
        read.ReadLocalFile();
        LoadCars();
        LoadWeapons();
        LoadLevels();
    }

    /// <summary>
    /// ELoginUser loads the stored profile, or the first-run profile when none is stored.
    /// </summary>
    public void ReceiveData(NetCommand command, JsonData data)
    {
        if (command != NetCommand.ELoginUser)
        {
            return;
        }
        string text = LsTools.ReadFile(UserPath);
        if (text == null)
        {
            userDate = new JsonData();
            userDate["uuid"] = SystemInfo.deviceUniqueIdentifier;
            userDate["name"] = read.GetName();
            userDate["lv"] = 1;
            userDate["versions"] = "1.0";
            userDate["musicValue"] = (double)GameData.GetInstance().VoiceValue;
            foreach (string key in UserIntKeys)
            {
                userDate[key] = 0;
            }
            LsTools.WriteFile(UserPath, userDate);
        }
        else
        {
            userDate = JsonMapper.ToObject(text);
        }
        playerData.SetJsonData(userDate);
    }

    public void SaveUser(string key, int value)
    {
        userDate[key] = value;
        WriteUser();
    }

    public void SaveUser(string key, float value)
    {
        userDate[key] = (double)value;
        WriteUser();
    }

    /// <summary>
    /// Adds num to the profile's money.
    /// </summary>
    public void SaveMoney(int num)
    {
        SaveUser("money", playerData.money + num);
    }

    private void WriteUser()
    {
        playerData.SetJsonData(userDate);
        LsTools.WriteFile(UserPath, userDate);
    }

    #region 车辆 武器

    /// <summary>
    /// A first run owns the first car of the table, in play, with its first mounting.
    /// </summary>
    private void LoadCars()
    {
        string text = LsTools.ReadFile(CarPath);
        if (text == null)
        {
            carData = new JsonData();
            carData["carDict"] = new JsonData();
            carData["carDict"].SetJsonType(JsonType.Array);
            foreach (int id in read.CarDataDict.Keys)
            {
                carData["carDict"].Add(NewCarJson(id, 1));
                break;
            }
            SaveCarDict();
        }
        else
        {
            carData = JsonMapper.ToObject(text);
        }
        carList.Clear();
        for (int i = 0; i < carData["carDict"].Count; i++)
        {
            JsonData car = carData["carDict"][i];
            CarData data = new CarData();
            data.CarId = (int)car["id"];
            data.index = i + 1;
            data.Weapon = new WeaponEntry();
            data.Weapon.ID = (int)car["weapon"]["id"];
            data.Weapon.lv = (int)car["weapon"]["lv"];
            carList.Add(data);
        }
    }

    private JsonData NewCarJson(int carId, int state)
    {
        JsonData car = new JsonData();
        car["id"] = carId;
        car["state"] = state;
        car["weapon"] = new JsonData();
        car["weapon"]["id"] = read.GetCarSeverDataByID(carId).initMounting[0];
        car["weapon"]["lv"] = 0;
        return car;
    }

    private void LoadWeapons()
    {
        string text = LsTools.ReadFile(WeaponPath);
        if (text == null)
        {
            weaponDate = new JsonData();
            weaponDate["weaponDict"] = new JsonData();
            weaponDate["weaponDict"].SetJsonType(JsonType.Array);
        }
        else
        {
            weaponDate = JsonMapper.ToObject(text);
        }
        weaponList.Clear();
        for (int i = 0; i < weaponDate["weaponDict"].Count; i++)
        {
            WeaponEntry weapon = new WeaponEntry();
            weapon.ID = (int)weaponDate["weaponDict"][i]["id"];
            weapon.lv = (int)weaponDate["weaponDict"][i]["lv"];
            weaponList.Add(weapon);
        }
    }

    /// <summary>
    /// The car whose state is 1 in carDict.
    /// </summary>
    public CarData GetCarIdByState()
    {
        for (int i = 0; i < carList.Count; i++)
        {
            if ((int)carData["carDict"][i]["state"] == 1)
            {
                return carList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The owned car of this id, or null when it is not owned.
    /// </summary>
    public CarData GetCarByID(int carId)
    {
        return carList.Find(car => car.CarId == carId);
    }

    public void AddCarDataByCarID(int carId)
    {
        if (GetCarByID(carId) != null)
        {
            return;
        }
        JsonData car = NewCarJson(carId, 0);
        carData["carDict"].Add(car);
        CarData data = new CarData();
        data.CarId = carId;
        data.index = carData["carDict"].Count;
        data.Weapon = new WeaponEntry();
        data.Weapon.ID = (int)car["weapon"]["id"];
        carList.Add(data);
        SaveCarDict();
    }

    public void AddWeaponByWeaponID(int weaponId)
    {
        if (weaponList.Exists(weapon => weapon.ID == weaponId))
        {
            return;
        }
        JsonData json = new JsonData();
        json["id"] = weaponId;
        json["lv"] = 0;
        weaponDate["weaponDict"].Add(json);
        WeaponEntry entry = new WeaponEntry();
        entry.ID = weaponId;
        weaponList.Add(entry);
        LsTools.WriteFile(WeaponPath, weaponDate);
    }

    public void SaveCarDict()
    {
        LsTools.WriteFile(CarPath, carData);
    }

    #endregion

    #region 地图

    /// <summary>
    /// Every map of the table from 101 up, in id order, so an endless track's place in levelDict is
    /// its id - 101. A track that costs nothing to unlock and the first chapter level start open.
    /// </summary>
    private void LoadLevels()
    {
        List<int> ids = new List<int>();
        foreach (int id in read.MapDict.Keys)
        {
            if (id >= 101)
            {
                ids.Add(id);
            }
        }
        ids.Sort();
        string text = LsTools.ReadFile(LevelPath);
        if (text == null)
        {
            levelData = new JsonData();
            levelData["levelDict"] = new JsonData();
            levelData["levelDict"].SetJsonType(JsonType.Array);
        }
        else
        {
            levelData = JsonMapper.ToObject(text);
        }
        bool firstLevel = true;
        for (int i = levelData["levelDict"].Count; i < ids.Count; i++)
        {
            MapData map = read.MapDict[ids[i]];
            JsonData level = new JsonData();
            level["id"] = map.id;
            level["state"] = map.id < 200 ? (map.unlock <= 0 ? 1 : 0) : (firstLevel ? 1 : 0);
            level["score"] = 0;
            level["distance"] = 0;
            levelData["levelDict"].Add(level);
            if (map.id > 200)
            {
                firstLevel = false;
            }
        }
        mapList.Clear();
        for (int i = 0; i < levelData["levelDict"].Count; i++)
        {
            JsonData level = levelData["levelDict"][i];
            MapData data = new MapData();
            data.id = (int)level["id"];
            data.name = read.MapDict[data.id].name;
            data.state = (int)level["state"];
            data.score = (int)level["score"];
            data.distance = (int)level["distance"];
            mapList.Add(data);
        }
        SaveLevelDict();
    }

    public MapData GetMapDataByID(int id)
    {
        return mapList.Find(map => map.id == id);
    }

    public int GetScoreBySceneID(int sceneId)
    {
        MapData map = GetMapDataByID(sceneId);
        return map == null ? 0 : map.score;
    }

    /// <summary>
    /// Keeps the best score of a track, with the distance of that run.
    /// </summary>
    public void SaveLevelScore(int sceneId, int score, int distance)
    {
        int index = mapList.FindIndex(map => map.id == sceneId);
        if (index < 0 || score <= mapList[index].score)
        {
            return;
        }
        mapList[index].score = score;
        mapList[index].distance = distance;
        levelData["levelDict"][index]["score"] = score;
        levelData["levelDict"][index]["distance"] = distance;
        SaveLevelDict();
    }

    /// <summary>
    /// Opens the level after the one just cleared.
    /// </summary>
    public void AddLevel()
    {
        int index = mapList.FindIndex(map => map.id == SceneID + 1);
        if (index < 0)
        {
            return;
        }
        mapList[index].state = 1;
        levelData["levelDict"][index]["state"] = 1;
        SaveLevelDict();
    }

    public void SaveLevelDict()
    {
        LsTools.WriteFile(LevelPath, levelData);
    }

    #endregion
}
