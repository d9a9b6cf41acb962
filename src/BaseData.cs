using System;

/// <summary>
/// 基础数据 .
/// </summary>
[Serializable]
public class BaseData
{
    /// <summary>
    /// 是否是飞机.
    /// </summary>
    public bool isCar;


    /// <summary>
    /// 表格中的ID.
    /// </summary>
    public int staticId;


    /// <summary>
    /// 等级.
    /// </summary>
    private int level = 1;

    /// <summary>
    /// 流水ID
    /// </summary>
    public int id;


    public bool isTry;

    /// <summary>
    /// 是否是新品.
    /// </summary>
    public bool isNewBuy;

    /// <summary>
    /// 是否锁定.
    /// 0为解锁
    /// 1为未解锁
    /// 2为获得.
    /// </summary>
    public int isLock;

    /// <summary>
    /// 获得等级.
    /// 1 白
    /// 2 绿
    /// 3 蓝
    /// 4 紫
    /// 5 金
    /// </summary>
    public int color;


    /// <summary>
    /// 是否标记
    /// </summary>
    public bool isChange;

    public int tryLevel;

    /// <summary>
    /// A trial unit in battle in scenes 203 through 207 reports the table's maximum car or role
    /// level; in all other cases it reports its stored level, which starts at 1.
    /// </summary>
    public int Level
    {
        get
        {
            if (isTry && GameTools.IsBattle && CInstance<DataManager>.GetInstance().SceneID >= 203 && CInstance<DataManager>.GetInstance().SceneID <= 207)
            {
                if (isCar)
                {
                    return LocalData.CarMaxLevel;
                }
                else
                {
                    return LocalData.RoleMaxLevel;
                }
            }
            return level;
        }
        set
        {
            level = value;
        }
    }
}
