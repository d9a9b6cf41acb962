/// <summary>
/// Values are explicit wire codes, so declaration order is free but each number must match the
/// server.
/// </summary>
public enum NetCommand
{
    ///测试加物品
    ETestAddItem = 99,

    //登录
    ELoginUser = 102,

    ///昵称设置
    EPlayerName = 104,

    ///重置数据
    EResetData = 199,

    ///角色列表拉取
    ERolelist = 201,

    ///英雄选择队伍
    EHeroFormation = 202,

    ///解锁动力调配部件
    ECarUnlock = 203,

    ///英雄排序
    EHeroesRiseOrder = 204,

    ///英雄选择位置
    EChoiceFormation = 205,

    ///英雄升星
    ERoleRisingStar = 206,

    ///英雄升级
    ERoleLevelUp = 207,

    ///切换轮胎颜色
    EPartChangeColor = 208,

    ///解锁轮胎
    EPartUnlock = 210,

    ///更换轮胎
    EPartChange = 211,

    ///解锁武器
    EarmUnLock = 213,

    ///更换武器
    EarmChange = 214,

    ///武器升级
    EarmLevel = 215,

    //试炼和体力值
    EGameTimeandEnergy = 113,

    ///背包初始化
    EBackpackListInfo = 301,

    ///装备道具
    EEquipItems = 302,

    ///强化装备
    EUpgradeEquipment = 303,

    ///装备进阶
    EdvancedEquipment = 304,

    ///道具出售
    ESaleItems = 305,

    ///购买装备仓库
    EBuyEquipBackpackGrid = 306,

    ///购买道具仓库
    EBuyItemsBackpackGrid = 307,

    ///碎片合成
    EfragmentConvert = 312,

    ///道具替换
    EItemReplace = 313,

    ///关卡表拉取
    ELevelsList = 501,

    ///解锁进入关卡条件
    ELevelLock = 507,

    ///关卡排行榜
    ELevelRank = 508,

    ///关卡详情
    ELevelDetal = 402,

    ///进入关卡
    EEnterLevel = 502,

     ///引导关
    EGuidance = 510,
    ///完成关卡
    ECompleteLevel = 503,

    ///体力道具支付
    EPropsPurchase = 405,

    ///推送玩家升级
    EPushPlayerUpgrade = 406,

    ///购买试炼次数
    EBuyLevelEnterNum = 407,

    ///使用道具
    EUseProp = 408,

    ///商城物品列表拉取
    EProductListInStore = 1101,

    ///购买商城物品
    EBuyItemInStore = 1102,

    //购买体力单价查询
    EBuyTiLiInfo = 1103,

    //商店,购买体力
    EBuyTiLiInStore = 1104,

    ///幸运祈祷屋物品拉取
    EProductListInSS = 1201,

    ///购买幸运祈祷屋物品
    EBuyItemInSS = 1202,

    ///幸运祈祷屋物品刷新列表
    EFlushProductListInSS = 1203,

    //购买幸运商店仓库数量
    BuySSBackpackGrid = 1204,
}
