/*
 * Keeps per-slot progress records for either the car table or the role table, chosen by the name
 * given to the constructor. A list index maps to table IDs by fixed offsets: cars use staticId
 * index+1001, roles use index+40001, and both use id index+11. SetFirstData pads the list with
 * default records. The getters return and stamp the entries picked by ChooseId, OnPlayId or the
 * current scene's trial item, and the remaining methods unlock, level up or scan the new-buy flags
 * of entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

[Serializable]
public class NewBaseData
{
    private int _tryId;//试玩ID
    private int _chooseId;//选择的ID
    public int OnPlayId;
    public List<BaseData> CacheData;
    /// <summary>
    /// 表名
    /// </summary>
    public string _tableName = string.Empty;
    public NewBaseData(string tableName)
    {
        this._tableName = tableName;
    }
    public int ChooseId
    {
        set
        {
            _chooseId = value;
        }
        get
        {
            return _chooseId;
        }
    }
    /// <summary>
    /// Looks up the trial gift for the current SceneID in the Ontrial table and reads that shop
    /// entry. It turns the entry's cost ID back into a list index: the car table uses ShopItem[1]
    /// and the role table uses ShopItem[0]. Example: a car costID of 1003 gives index 2. Any other
    /// table name gives 0.
    /// </summary>
    public int OnPlayTryId
    {
        get
        {
            int nowOnId = DataManager.GetInstance().SceneID;
            int ontrialId = int.Parse(LocalData.GetValue("Ontrial", nowOnId.ToString(), "GiftID"));
            ShopData data = DataManager.GetInstance().read.shopDict[ontrialId];
            if (_tableName == "car")
            {
                return (int)(data.ShopItem[1].costID - 1001);
            }
            else if (_tableName == "role")
            {
                return (int)(data.ShopItem[0].costID - 40001);
            }
            return 0;
        }
    }
    /// <summary>
    /// The cached entry is marked isTry before isTest is checked, so a test call still flags it
    /// even though it returns a fresh record. OnPlayTryId is computed again on each access here.
    /// </summary>
    public BaseData GetTryData(bool isTest = false)
    {
        this.CacheData[OnPlayTryId].isTry = true;
        if (_tableName == "car")
        {
            if (isTest)
            {
                return new BaseData() { staticId = 1001, id = 11 };

            }
            this.CacheData[OnPlayTryId].staticId = OnPlayTryId + 1001;
            this.CacheData[OnPlayTryId].id = OnPlayTryId + 11;
            this.CacheData[OnPlayTryId].isCar = true;
            return this.CacheData[OnPlayTryId];
        }
        else if (_tableName == "role")
        {
            if (isTest)
            {
                return new BaseData() { staticId = 40001, id = 11 };
            }
            this.CacheData[OnPlayTryId].staticId = OnPlayTryId + 40001;
            this.CacheData[OnPlayTryId].id = OnPlayTryId + 11;
            this.CacheData[OnPlayTryId].isCar = false;
            return this.CacheData[OnPlayTryId];
        }
        return null;
    }
    public BaseData GetChooseData()
    {
        return this.CacheData[ChooseId];
    }
    public BaseData GetOnPlayData()
    {
        // Recomputes both IDs from OnPlayId on every call. Example: role index 2 gets id 13 and
        // staticId 40003.
        this.CacheData[OnPlayId].id = OnPlayId + 11;
        if (_tableName == "role")
        {
            this.CacheData[OnPlayId].staticId = OnPlayId + 40001;
        }
        else
        {
            this.CacheData[OnPlayId].staticId = OnPlayId + 1001;
        }
        return this.CacheData[OnPlayId];
    }
    public void SetCacheData()
    {
        UnityEngine.Debug.Log("设置角色进度数据=============");
        // The table name and LocalData.RoleTypeNum are passed on for both tables; the private
        // overload only pads the list to that count.
        SetCacheData(this._tableName, LocalData.RoleTypeNum, this.CacheData);
    }
    public void LockOver()
    {
        this.CacheData[ChooseId].isLock = 0;
    }
    public void SetFirstData()
    {
        GameLog.Log(this.CacheData);
        if (this.CacheData == null)
        {
            this.CacheData = new List<BaseData>();
        }
        if (this._tableName == "role")
        {
            this.SetFirstData(LocalData.RoleTypeNum, this.CacheData);
        }
        else
        {
            this.SetFirstData(LocalData.CarTypeNum, this.CacheData);
        }
    }
    public void ChooseLevelUp()
    {
        this.CacheData[ChooseId].Level++;
    }
    /// <param name="CacheTxtName"></param>
    /// <param name="max"></param>
    /// <param name="bases"></param>
    private void SetCacheData(string CacheTxtName, int max, List<BaseData> bases)
    {
        this.SetFirstData(max, bases);
    }
    /// <summary>
    /// 设置初始数据
    /// </summary>
    /// <param name="max"></param>
    /// <param name="bases"></param>
    private void SetFirstData(int max, List<BaseData> bases)
    {
        int num = bases.Count;//bases的数量
        // Only indexes from the current count up to max are created. Existing records are kept,
        // and a list already at max is left unchanged.
        for (int i = num; i < max; i++)
        {
            string defaultColor = string.Empty;
            BaseData bs = new BaseData();
            bs.Level = 1;
            if (this._tableName == "car")
            {
                defaultColor = LocalData.GetValue("car", (i + 1001).ToString(), "defaultColor");//获得Car表里面的defaultColor字段
                bs.color = int.Parse(defaultColor);
            }
            // Only the first slot starts unlocked (isLock 0); every padded slot after it starts
            // locked.
            if (i == 0)
            {
                bs.isLock = 0;
            }
            else
            {
                bs.isLock = 1;
            }
            bases.Add(bs);
        }
    }
    public bool IsHaveNewBuy()
    {
        for (int i = 0; i < CacheData.Count; i++)
        {
            if (CacheData[i].isNewBuy)
            {
                return true;
            }
        }
        return false;
    }

    public void SetHaveNewBuyAllFalse()
    {
        for (int i = 0; i < CacheData.Count; i++)
        {
            CacheData[i].isNewBuy = false;
        }
    }
}
