using System.Collections.Generic;

/// <summary>
/// 关卡宝箱类型
/// </summary>
public enum ItemCollectionType
{
    /// <summary>
    /// The only member, so it is also the default value 0 for any unset field of this type.
    /// </summary>
    ruby,
}
/// <summary>
/// 关卡宝箱结构体
/// </summary>
public struct MapBossData
{
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int MapID;
    /// <summary>
    /// bossID
    /// </summary>
    public int BossID;
    /// <summary>
    /// boss名称
    /// </summary>
    public string Name;
    /// <summary>
    /// boss图片路径
    /// </summary>
    public string Path;
    /// <summary>
    /// 积分
    /// </summary>
    public int Point;
    
}

/// <summary>
/// Struct copy duplicates the List reference, so copies share the same CoseValue list; a default
/// instance holds null.
/// </summary>
public struct MoutigUpCost
{
    public string name;
    public List<MoutigUpCostValue> CoseValue;
}

public struct MoutigUpCostValue
{
    /// <summary>
    /// 材料ID
    /// </summary>
    public int costID;
    /// <summary>
    /// 材料数量
    /// </summary>
    public int costCount;
    /// <summary>
    /// 材料属性名称
    /// </summary>
    public string attName;

    /// <summary>
    /// Value applied to attName; it is a float while cost fields are ints.
    /// </summary>
    public float attValue;

}

/// <summary>
/// index starts at 0 while rank is a separate field, so they need not match.
/// </summary>
public struct LevelRank
{
    /// <summary>
    /// 配列名次 从0 开始
    /// </summary>
    public int index;
    /// <summary>
    /// 好友头像图片名
    /// </summary>
    public string icon;
    /// <summary>
    /// 好友名称
    /// </summary>
    public string name;
    /// <summary>
    /// 好友排名
    /// </summary>
    public int rank;
    /// <summary>
    /// 好友积分
    /// </summary>
    public int highScore;
}
