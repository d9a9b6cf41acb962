/*
 * Holds the player's whole save state as one serializable singleton and writes it to disk with
 * BinaryFormatter. At startup Init either builds first-run data or loads the save file, which
 * swaps the static Instance for the loaded object. In both cases it hooks InitGrades onto
 * ReadCar.SetEvent, so the grade and map lists are sized from the Grade table only when that event
 * fires. Gameplay code then reads and changes progress through the accessors, nearly all of which
 * index Grades by ChooseGradeId and ChooseLevelId. Serialize writes a cache file, reads it back
 * and only then replaces the save. LoginDayIsChange drives the once-per-date reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Every instance field is written to the save, private ones included, along with the TaskManager
/// held in TaskData; the static Instance is not.
/// </summary>
[Serializable]
public class GameData
{
    //游戏数据
    private static GameData Instance;
    //开放关卡
    public int OpenLevel = 1;
  // 是否引导
    public bool IsGuide = true;
    /// <summary>
    /// Keyed by guide id; GetGuideIsOver treats a missing key as not finished.
    /// </summary>
    public Dictionary<int,bool> GuideDatas = new Dictionary<int, bool>();
    //当前baseTable表GIF开启tabel的id  为-1说明以开启
    public int GifOpenIndex = -1;
    //碎片开关
    public bool IsCloseAllGuide = false;
    //gifKey
    //先GIF唯一Key
    public string GifKey = string.Empty;
    //当前天数
    public int OnGameDay = 0;
    //上次登录日期
    private string LoginDay;
    //当日完成任务数量
    public int DayTaskOKNum = 0;
    //成功完成任务数量（三星）
    public int SucceTaskOKNum = 0;
    //当前钻石数量
    private int _money = 500;
    //当前金币数量
    private int _gold = 0;
    //当前最新引导完成ID
    public int MaxGuideOverId = 0;
    //当前最大星星数量
    public int MaxStar;
    //游戏进度数据
    //当前所选择的难度级别
    public int ChooseGradeId = 0;
    //当前所选择的关卡id
    public int ChooseLevelId = 0;
    //当前难度所拥有的星星数量
    private int _allStarNum;
    //当前难度等级解锁所需星星数
    private int _titleLevelUpNeedStarNum;
    public bool IsFullStarOver;
    //场景翻牌数据
    public BaseCardData CardDataInfo;
    //剩余换牌次数
    public int SuperChangeNum = 3;
    //音频音量
    public float VoiceValue = 0.75f;
    //Key 难度ID    Value 地图数量
    public Dictionary<int, int> MapPaths = new Dictionary<int, int>();
    //下一个难度ID
    public int OpenGradeNum = 1;
    //难度等级
    public int _titleLevel = 1;
    //游戏难度数据结构存储List
    public List<BaseGrade> Grades = new List<BaseGrade>();
    //Role数据
    public NewBaseData NewRoleData = new NewBaseData("role");
    //Car数据
    public NewBaseData NewCarData = new NewBaseData("car");
    //Arm数据
    public NewBaseData NewArmData = new NewBaseData("arm");
    //GoodsNum
    //一次性道具
    public Dictionary<int, int> GoodNums = new Dictionary<int, int>();
    //每天“金币模式开启次数”
    public int GoldPlayNum = 2;
    //购买的金币模式次数
    private int _goldPlayNumByBuy;
    public int GoldPlayNumByBuy
    {
        get
        {
            return _goldPlayNumByBuy;
        }
        set
        {
            _goldPlayNumByBuy = value;
        }
    }
    public int TodayBuyGoldGameNum = 0;
    //是否为一毛购买过商品
    public bool IsBuyYiMao = false;

    //SDK读取文件路径
    public string SDKPlatform = "yd";

    //存档文件路径
    private string SavePath = GameTools.CachePlayerDataPath + "/GameData.bin";

    //缓存文件路径
    private string CachePath = GameTools.CachePlayerDataPath + "/Cache.bin";

    /// <summary>
    /// Captured when the object is constructed; after a load, Deserialize points TaskManager's
    /// singleton at the loaded copy so the two stay the same object.
    /// </summary>
    public TaskManager TaskData = TaskManager.GetInstance();

    /// <summary>
    /// BinaryFormatter builds objects without running this constructor or the field initializers,
    /// so a loaded save keeps exactly the values it was written with.
    /// </summary>
    private GameData () {}

    /// <summary>
    /// Deserialize replaces Instance, so a reference obtained before a load or save keeps pointing
    /// at the old object; fetch it again instead of caching it.
    /// </summary>
    public static GameData GetInstance ()
    {
        if (Instance == null)
        {
            Instance = new GameData();
        }
        return Instance;
    }

    //初始化
    public void RefreshSomeDataByDay()
    {
        // Runs once per new calendar date: it advances the day counter, resets daily tasks,
        // reshuffles the cards while keeping their buy count, and restores two free gold-mode
        // plays.
        Instance.OnGameDay++;
        Instance.TaskData.ReSetDayTask();
        Instance.InitCardDatas();
        GoldPlayNum = 2;
        TodayBuyGoldGameNum = 0;
    }

    //初始化
    public void Init ()
    {
        GameLog.Log(SavePath);
        GameLog.Log("=========================开始读档档档档档======================");
        //读取LocalData

        LocalData.SetDataByTable();
        //判定存档文件是否存在
        if (!File.Exists(SavePath))
        {
            //不存在
            GameLog.Log("SetFirst");
            
            // First run: cards, role and car defaults, tasks and map counts are built here, on the
            // object that is also Instance.
            InitCardDatas();
            NewRoleData.SetFirstData();
            NewCarData.SetFirstData();
           
            TaskData.InitTask();
            ReadMapPaths();
            // Grades stays empty until ReadCar fires this event; InitGrades then appends to
            // whatever lists already exist.
            ReadCar.SetEvent = InitGrades;
            // Only the first run computes the title threshold; a loaded save brings its own stored
            // value.
            _titleLevelUpNeedStarNum = GetNeedStarNum();
            return;
        }
        else
        {
            //存在
            GameLog.Log("联系切换");
            try
            {
                // On success Instance is now the loaded object, not this one.
                Deserialize(SavePath);
            }
            catch (Exception e)
            {
                // A damaged save is dropped and the game starts as on a first run.
                GameLog.Log("出现意外" + e);
                File.Delete(SavePath);
                // The file is gone, so the recursive call takes the first-run branch and recurses
                // only once.
                Init();
                return;
            }
            // Works through Instance because `this` is the pre-load object that was just replaced.
            Instance.NewRoleData.SetFirstData();
            Instance.NewCarData.SetFirstData();
            // A save written before the map table was read holds no map paths yet.
            if (Instance.MapPaths.Count == 0)
            {
                // Filling an already populated MapPaths would throw on duplicate keys, so it is
                // only read when empty.
                ReadMapPaths();
            }
            ReadCar.SetEvent = InitGrades;
            GetInstance().TaskData.InitTask();
        }
        return;
    }
    /// <summary>
    /// 读取地图数据
    /// </summary>
    public void ReadMapPaths()
    {
        string path = Application.dataPath + "/Resources/mapData.txt";

        // Expects "gradeId:mapCount" pairs joined by ';', e.g. "1:10;2:12" gives {1→10, 2→12}.
        string dates = LocalData.LoadDataByFile("mapData");
        string[] grades = dates.Split(';');
        string[] perDates = null;
        for (int i = 0; i < grades.Length; i++)
        {
            perDates = grades[i].Split(':');
            // A duplicate grade id, or an empty segment such as one left by a trailing ';', makes
            // this throw.
            Instance.MapPaths.Add(int.Parse(perDates[0]),int.Parse(perDates[1]));
        }
    }


    //初始化场景翻牌数据
    private void InitCardDatas ()
    {
        // The buy count survives a reshuffle; everything else on the card data is rebuilt.
        int haveBuyNum = 0;
        if (CardDataInfo != null)
        {
            haveBuyNum = CardDataInfo.haveBuyNum;
        }
        CardDataInfo = new BaseCardData();
        // Twelve cards are created, and haveCardNum is reset to 10 every time.
        CardDataInfo.CardDatas = new CardData[12];
        CardDataInfo.haveCardNum = 10;
        CardDataInfo.haveBuyNum = haveBuyNum;
        for (int i = 0; i < 12; i++)
        {
            CardDataInfo.CardDatas[i] = new CardData();
        }
        List<int> tempPos = new List<int>();
        int num = 0;
        // Candidate positions 0–11 from which each card draws one.
        for (int i = 0; i < 12; i++)
        {
            tempPos.Add(i);
        }
        for (int i = 0; i < 12; i++)
        {
            // Range's upper bound is exclusive, so card i picks among the 12 − i positions left.
            // Removing the pick means every card ends with a distinct position: card 0 chooses
            // from 12, card 11 takes the last one.
            num = UnityEngine.Random.Range(0, 12 - i);
            CardDataInfo.CardDatas[i].pos = tempPos[num];
            tempPos.RemoveAt(num);
        }
    }
    //关卡难度初始化
    private void InitGrades ()
    {
        // Rows are keyed "1" to "N", so grade index i reads row i + 1.
        Dictionary<string, Dictionary<string, string>> tb = LocalData.GetTable("Grade");
        // Grows the saved lists to match the table without resetting progress. For example, a save
        // whose grade 0 has 5 maps, against HaveNumber 8, gains 3 new maps. If the table shrinks,
        // the extra saved entries are kept.
        int oldCount = Instance.Grades.Count;
        for (int i = 0; i < tb.Count; i++)
        {
            int oldMapCount = 0;
            if (oldCount > i)
            {
                oldMapCount = Instance.Grades[i].mapdata.Count;
            }
            if (i >= oldCount)
            {
                BaseGrade grade = new BaseGrade();
                Instance.Grades.Add(grade);
            }
            int haveNum = int.Parse(tb[(i + 1).ToString()]["HaveNumber"]);
            GameLog.Log(oldMapCount);
            GameLog.Log(haveNum);
            for (int k = oldMapCount; k < haveNum; k++)
            {
                BaseMap map = new BaseMap();
                Instance.Grades[i].mapdata.Add(map);
            }

        }
        // The first map of the first grade is always opened, even in a save where it had been
        // closed.
        Instance.Grades[0].mapdata[0].isOpen = true;
        Instance.Grades[0].isOpen = true;
        SetMaxStar();
    }

    //存档时候调用，处理需要的数据,计算最大可能的星星数量
    private void SetMaxStar ()
    {
        // Three stars per map; two grades of 10 and 12 maps give 66.
        MaxStar = 0;
        foreach (var item in Instance.Grades)
        {
            MaxStar += item.mapdata.Count * 3;
        }
    }

    #region 获取数据方法
    public bool GetGuideIsOver (int id)
    {
        if (!GetInstance().GuideDatas.ContainsKey(id))
        {
            return false;
        }
        return GetInstance().GuideDatas[id];
    }
    public BaseGrade GetChooseGrade ()
    {
        return Instance.Grades[ChooseGradeId];
    }
    public int GetGradeHaveLevels ()
    {
        return Instance.Grades[Instance.ChooseGradeId].mapdata.Count;
    }
    public bool GetGradeIsOpen ()
    {
        return Instance.Grades[Instance.ChooseGradeId].isOpen;
    }
    public bool GetGradeIsOpen (int index)
    {
        return Instance.Grades[index].isOpen;
    }
    public bool GetIsOpen (int level)
    {
        return Instance.Grades[Instance.ChooseGradeId].mapdata[level].isOpen;
    }
    public bool GetIsOver (int level)
    {
        return Instance.Grades[Instance.ChooseGradeId].mapdata[level].isOver;
    }
    public int GetChooseGradeHaveStarNum ()
    {
        return Instance.Grades[Instance.ChooseGradeId].sumStar;
    }
    public int GetGradeHaveStarNum (int gradeLevel)
    {
        return Instance.Grades[gradeLevel].sumStar;
    }
    public int GetGradeNeedStarNum (int grade)
    {
        // The last grade has no next row to read, so it returns -1. With 3 grades, grade 3 returns
        // -1 and grade 1 reads row "2".
        if (grade == LocalData.GetTableCount("Grade"))
        {
            return -1;
        }
        else
        {
            return int.Parse(LocalData.GetValue("Grade", (grade + 1).ToString(), "NeedStars"));
        }
    }

    public int GetGradeMaxOpenLevel ()
    {
        return Instance.Grades[Instance.ChooseGradeId].maxOpenLevel;
    }

    public int GetLevelHaveStarNum (int level)
    {
        return Instance.Grades[Instance.ChooseGradeId].mapdata[level].starNum;
    }
    public int GetChooseLevelHaveStarNum ()
    {
        return Instance.Grades[Instance.ChooseGradeId].mapdata[Instance.ChooseLevelId].starNum;
    }
    //修改玩当前关卡的星星数量
    public void SetChooseLevelHaveStarNum (int num)
    {
        Instance.Grades[Instance.ChooseGradeId].mapdata[Instance.ChooseLevelId].starNum = num;
    }
    //关卡通关设置
    public void SetLevelOver ()
    {
        Instance.Grades[Instance.ChooseGradeId].mapdata[Instance.ChooseLevelId].isOver = true;
    }
    //开启当前难度的下一关
    public void SetLevelIsOpen ()
    {
        for (int i = 0; i < Instance.Grades.Count; i++)
        {
            // Only grades whose current furthest level is open can advance.
            if (Instance.Grades[i].MaxOpenLevelIsOpen())
            {
                // The next map id is 201 + grade × 100 + maxOpenLevel + 1. For grade 1 with
                // maxOpenLevel 4 that is 306. A null result means the grade has no further map.
                MapData map = CInstance<DataManager>.GetInstance().read.GetMapDataById(201 + i * 100 + Instance.Grades[i].maxOpenLevel + 1);
                if (map == null)
                {
                    continue;
                }
                Debug.Log("lockStarNum :" + map.lockStarNum);
                // Compares against stars summed over every grade, not this grade's own total, and
                // opens at most one level per grade per call.
                if (Instance._allStarNum >= map.lockStarNum)
                {
                    Instance.Grades[i].OpenNextLevel();
                    Instance.Grades[i].maxOpenLevel++;
                }

            }
        }
    }
    //修改当前游戏的星星数量
    public void AddTitleStar (int num)
    {
        // The same amount goes to the level, to the chosen grade's sum and to the overall total
        // that gates titles and grades.
        Instance.Grades[Instance.ChooseGradeId].mapdata[Instance.ChooseLevelId].starNum += num;
        Instance.Grades[Instance.ChooseGradeId].sumStar += num;
        _allStarNum += num;
        // -1 marks the top title. At most one title level is gained per call, even if the new
        // total passes several thresholds.
        if (_titleLevelUpNeedStarNum != -1 && _allStarNum >= _titleLevelUpNeedStarNum)
        {
            _titleLevel++;
            _titleLevelUpNeedStarNum = GetNeedStarNum();
        }
        // OpenGradeNum is the zero-based index of the next locked grade and also the table row
        // before it. With OpenGradeNum 1, row "2" is checked and Grades[1] is opened, together
        // with its first map. At most one grade opens per call.
        if (GetGradeNeedStarNum(OpenGradeNum) == -1)
        {
            return;
        }
        if (_allStarNum >= GetGradeNeedStarNum(OpenGradeNum))
        {
            Instance.Grades[Instance.OpenGradeNum].isOpen = true;
            Instance.Grades[Instance.OpenGradeNum].mapdata[0].isOpen = true;
            OpenGradeNum++;
        }
    }

    //添加角色
    public bool AddRole (int id)
    {
        // Role ids are offset by 40001 to index CacheData, so 40003 maps to entry 2. isLock 0
        // means owned. An already-owned role returns false before any notification or state
        // change.
        if (Instance.NewRoleData.CacheData[id - 40001].isLock == 0)
        {
            return false;
        }
        CInstance<GameManager>.GetInstance().SDKGetEquitment(id,1);
        Instance.NewRoleData.CacheData[id - 40001].isLock = 0;
        Instance.NewRoleData.CacheData[id - 40001].isNewBuy = true;
        // The new role becomes both the playing and the chosen role.
        Instance.NewRoleData.OnPlayId = id - 40001;
        Instance.NewRoleData.ChooseId = id - 40001;
        if (GameTools.BuyRoleHandler != null)
        {
            GameTools.BuyRoleHandler();
        }
        return true;
    }
    //查询当前角色是否获得
    public bool CheckIsHaveRole (int id)
    {
        if (Instance.NewRoleData.CacheData[id - 40001].isLock == 0)
        {
            return true;
        }
        return false;
    }
    //add小车
    public bool AddCar (int id)
    {
        // Same flow as AddRole, with car ids offset by 1001, so 1002 maps to entry 1.
        if (Instance.NewCarData.CacheData[id - 1001].isLock == 0)
        {
            return false;
        }
        CInstance<GameManager>.GetInstance().SDKGetEquitment(id, 1);
        Instance.NewCarData.CacheData[id - 1001].isLock = 0;
        Instance.NewCarData.CacheData[id - 1001].isNewBuy = true;
        Instance.NewCarData.OnPlayId = id - 1001;
        Instance.NewCarData.ChooseId = id - 1001;
        if (GameTools.BuyCarHandler != null)
        {
            GameTools.BuyCarHandler();
        }
        return true;
    }

    //添加换牌数量
    public void AddSuperChangeNum (int num)
    {
        // Raises the count first, so ChangeSuperNum receives the new total.
        SuperChangeNum += num;
        CInstance<GameManager>.GetInstance().SDKGetEquitment(10701, 1);
        GameTools.ChangeSuperNum(SuperChangeNum);
    }

    //查询当前小车是否获得
    public bool CheckIsHaveCar (int id)
    {
        GameLog.Log(id);
        if (Instance.NewCarData.CacheData[id - 1001].isLock == 0)
        {
            return true;
        }
        return false;
    }
    //查询当前车辆或者角色是否拥有
    public bool CheckIsHaveRoleOrCar (int id)
    {
        // The id range decides the table: 40001 and above is checked as a role, anything lower as
        // a car.
        if (id >= 40001 && CheckIsHaveRole(id))
        {
            return true;
        }
        if (id < 40001 && CheckIsHaveCar(id))
        {
            return true;
        }
        return false;
    }
    //所有物品都开启
    public bool CheckIsHaveAllRoleAndCar ()
    {
        int num = GetCarNum() + GetRoleNum();
        // Owned is compared to gift rows × 2 + 2; with 5 gift rows all 12 must be owned. This is
        // an exact match, not at least.
        int GifNum = LocalData.GetTableCount("giftID") * 2 + 2;
        GameLog.Log("num :" + num);
        if (num == GifNum)
        {
            return true;
        }
        return false;
    }
    public int GetHaveGifNum ()
    {
        int num = 0;
        int id = 0;
        var gitfTable = LocalData.GetTable("giftID");
        Dictionary<int, ShopData> shopDict = CInstance<DataManager>.GetInstance().read.shopDict;
        for (int i = 0; i < gitfTable.Count; i++)
        {
            id = int.Parse(gitfTable[(i + 1).ToString()]["productID"]);
            // A bundle counts only when every one of its items is owned.
            if (GetIsHaveGif(id))
            {
                num++;
            }
        }
        return num;
    }
    public bool GetIsHaveGif (int productId)
    {
        Dictionary<int, ShopData> shopDict = CInstance<DataManager>.GetInstance().read.shopDict;
        // Throws if productId is not in shopDict. A product with no items counts as owned.
        for (int i = 0; i < shopDict[productId].ShopItem.Count; i++)
        {
            int goodsId = shopDict[productId].ShopItem[i].costID;
            if (!GetGoodIsOpen(goodsId))
            {
                return false;
            }
        }
        return true;
    }
    //查询物品背包是否购买
    private bool GetGoodIsOpen (int goodId)
    {
        string tableName = TaskManager.GetInstance().GetTableNameById(goodId);
        // Items outside the car and role tables are reported as owned.
        if (tableName.Equals("car"))
        {
            return NewCarData.CacheData[goodId - 1001].isLock == 0;
        }
        else if (tableName.Equals("role"))
        {
            return NewRoleData.CacheData[goodId - 40001].isLock == 0;      
        }
        return true;
    }

    //获取商店礼包开放个数
    private int GetCarLockMaxNum ()
    {
        int num = 0;
        int id = 0;
        var gitfTable = LocalData.GetTable("giftID");
        Dictionary<int, ShopData> shopDict = CInstance<DataManager>.GetInstance().read.shopDict;
        for (int i = 0; i < gitfTable.Count; i++)
        {
            id = int.Parse(gitfTable[(i + 1).ToString()]["productID"]);
            // Looks only at each bundle's second item (index 1), treating its cost id as a car id,
            // and counts it when it is still locked.
            if (NewCarData.CacheData[shopDict[id].ShopItem[1].costID - 1001].isLock == 1)
            {
                num++;
            }
        }
        return num;
    }




    //加钱
    public void AddMoney (int num)
    {
        // Lifetime earnings for tasks grow alongside the balance, and ChangeMoney tells the UI to
        // refresh.
        _money += num;
        Instance.TaskData.GetAllMoney += num;
        GameTools.ChangeMoney();
    }
    //加币
    public void AddGold (int num)
    {
        _gold += num;
        Instance.TaskData.GetAllGold += num;
        GameTools.ChangeMoney();
    }
    //花掉钱钱
    public bool UseMoney (int num)
    {
        // Spending exactly the balance succeeds and leaves 0. On a shortfall the balance and
        // statistics are left untouched; a flag is set and a warning is queued instead.
        if (num > _money)
        {
            //钱不够。。。
            GameTools.IsUsedMoney = true;
            GameTools.AddWarn(GameTools.MoneyNoEnough);
            GameLog.Log(GameTools.MoneyNoEnough);
            return false;
        }
        _money -= num;
        //计入统计
        Instance.TaskData.UsedAllMoney += num;
        GameTools.ChangeMoney();
        return true;
    }
    //花掉币币
    public bool UseGold (int num)
    {
        // Same rules as UseMoney, applied to the gold balance and gold statistics.
        if (num > _gold)
        {
            //钱不够。。。
            GameTools.IsUsedGold = true;
            GameTools.AddWarn(GameTools.GoldNoEnough);
            GameLog.Log(GameTools.GoldNoEnough);
            return false;
        }
        _gold -= num;
        //计入统计
        Instance.TaskData.UsedAllGold += num;
        GameTools.ChangeMoney();
        return true;
    }
    //获取钱钱
    public int GetMoney ()
    {
        return _money;
    }
    //获取币币
    public int GetGold ()
    {
        return _gold;
    }

    //解锁的角色数量
    public int GetRoleNum ()
    {
        return GetNum(NewRoleData.CacheData);
    }
    //解锁的车辆数量
    public int GetCarNum ()
    {
        return GetNum(NewCarData.CacheData);
    }
    //获取数据数量
    private int GetNum (List<BaseData> datas)
    {
        // Counts entries with isLock 0, i.e. unlocked ones.
        int num = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].isLock == 0)
            {
                num++;
            }
        }
        return num;
    }

    public int GetTitleStarNum {
        get {
            return _allStarNum;
        }
    }
    //获取头衔等级
    public int GetTitleLevel ()
    {
        return _titleLevel;
    }
    //获取下一等级需要星星数量
    private int GetNeedStarNum ()
    {
        // The titleLV row is keyed by the current title level. Once the level reaches the row
        // count it returns -1, and AddTitleStar stops raising the title.
        if (_titleLevel >= LocalData.GetTableCount("titleLV"))
        {
            return -1;
        }
        return int.Parse(LocalData.GetValue("titleLV", _titleLevel.ToString(), "needStarNum"));
    }
    #endregion



    public void LoginDayIsChange()
    {
        Debug.Log("CheckDay");
        // The date is compared as a local "yyyy-MM-dd" string. The first check on fresh data also
        // counts as a new day, so day 1 begins with a refresh.
        if (string.IsNullOrEmpty(Instance.LoginDay))
        {
            Debug.Log("nullDay");
            Instance.LoginDay = DateTime.Now.ToString("yyyy-MM-dd");
            GetInstance().RefreshSomeDataByDay();
        }
        else if (Instance.LoginDay != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            Debug.Log("difDay");
            Instance.LoginDay = DateTime.Now.ToString("yyyy-MM-dd");
            GetInstance().RefreshSomeDataByDay();
        }
    }

    public void SaveAll()
    {
        Serialize();
    }

    //存档数据初始化
    public void Recover ()
    {

        // Resets the role, car and arm tables through SetFirstData, the arm table included.
        NewRoleData.SetFirstData();
        NewCarData.SetFirstData();
        NewArmData.SetFirstData();
    }

    #region 存档功能
    //新建缓存文件。存在写入缓存文件
    public void Serialize ()
    {
        GameLog.Log(GameTools.CachePlayerDataPath);
        // Always saves Instance, whichever object the call came from.
        GameData saveData = GetInstance();

        IFormatter formatter = new BinaryFormatter();
        GameLog.Log(CachePath);
        // Create truncates any leftover cache file, and sharing is off until it is closed.
        Stream stream = new FileStream(CachePath, FileMode.Create, FileAccess.Write, FileShare.None);

        formatter.Serialize(stream, saveData);//★序列化，包括两个参数，一个是生成的流，一个是要被序列化的对象。  
        stream.Flush();
        stream.Close();

        try
        {
            // Reading the cache back proves it parses before the real save is touched. It also
            // replaces Instance with the read-back copy, so after every save the live data is a
            // fresh object.
            Deserialize(CachePath);
            // File.Move fails when the target exists, hence the delete. If the read-back throws,
            // the previous save stays in place.
            if (File.Exists(SavePath))
            {
                File.Delete(SavePath);
            }
            File.Move(CachePath, SavePath);
        }
        catch (Exception e)
        {
            GameLog.Log("出现意外" + e);
        }
    }

    //新开档主动读取功能
    public void Deserialize (string path)
    {
        IFormatter formatter = new BinaryFormatter();
        // The binder limits which types the file may name. A rejected type throws, and Init treats
        // that like a damaged save.
        formatter.Binder = new SaveBinder();
        Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        Instance = (GameData)formatter.Deserialize(stream);//★反序列化。  
        stream.Flush();
        stream.Close();
        // Keeps TaskManager's singleton the same object as the loaded TaskData.
        TaskManager.SetInstance(Instance.TaskData);
        GameLog.Log(Instance.OnGameDay + "联系切换联系切换================================");
    }

    /// <summary>
    /// Lets a save name only the game's own types, plain values and the generic lists and
    /// dictionaries (with their key comparer) that hold them; any other type stops the load.
    /// </summary>
    private sealed class SaveBinder : SerializationBinder
    {
        public override Type BindToType (string assemblyName, string typeName)
        {
            // An assembly-qualified name is built from the two parts. If it cannot be resolved, or
            // resolves to a type outside the allowed set, the load stops.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaveType(type))
            {
                throw new SerializationException("Not a save type: " + typeName);
            }
            return type;
        }

        private static bool IsSaveType (Type type)
        {
            // An array is allowed when its element type is, e.g. the CardData[] inside
            // BaseCardData.
            if (type.IsArray)
            {
                return IsSaveType(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                // The equality comparer entry covers the comparer Dictionary writes alongside its
                // entries; it must come from the core library.
                bool isCollection = definition == typeof(List<>) || definition == typeof(Dictionary<,>)
                    || definition == typeof(KeyValuePair<,>)
                    || (definition.Assembly == typeof(object).Assembly && definition.Name == "GenericEqualityComparer`1");
                // Every type argument is checked recursively, so Dictionary<int, bool> passes
                // because int and bool are primitive.
                return isCollection && Array.TrueForAll(type.GetGenericArguments(), IsSaveType);
            }
            // Non-generic types pass only if they are the game's own, primitive, or string.
            // DateTime and decimal are not primitive and would be rejected.
            return type.Assembly == typeof(GameData).Assembly || type.IsPrimitive || type == typeof(string);
        }
    }
    #endregion

    #region 地图文件存储读取

    public void GetMapFile (string fullPath, int key, ref int sum)
    {
        string fileName = string.Empty;
        DirectoryInfo TheFolder = new DirectoryInfo(fullPath);
        //遍历文件夹
        foreach (FileInfo NextFile in TheFolder.GetFiles())
        {
            // The last seven characters of each file name are dropped and the character before
            // them is tested. A name shorter than seven characters throws here.
            fileName = NextFile.Name.Substring(0, NextFile.Name.Length - 7);
            if (IsInt(fileName.Substring(fileName.Length - 1)))
            {
                // Adds to the caller's running total through ref, so repeated calls accumulate.
                sum = sum + 1;
            }
        }
    }
    public static bool IsInt (string value)
    {
        // Accepts optional sign plus digits; a lone '+' or '-' also matches.
        return System.Text.RegularExpressions.Regex.IsMatch(value, @"^[+-]?\d*$");
    }
    public static void WriteMapData (string fullPath, string myString)
    {
        // Create overwrites an existing file. GetBytes writes UTF-8 with no byte-order mark.
        FileStream fs_temp = new FileStream(fullPath, FileMode.Create);
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(myString.ToString());
        fs_temp.Write(bytes, 0, bytes.Length);
        fs_temp.Flush();
        fs_temp.Close();
    }
    #endregion

}
