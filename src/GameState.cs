/// <summary>
/// 游戏状态值
/// </summary>
public enum GameState
{
    /// <summary>
    /// 空
    /// </summary>
    EGameStateNull = 1000,
    /// <summary>
    /// 加载
    /// </summary>
    EGameStateStart,
    /// <summary>
    /// 战斗
    /// </summary>
    EGameStateBattle,

    /// <summary>
    /// 登陆
    /// </summary>
    EGameStateLogin,
    /// <summary>
    /// 玩法
    /// </summary>
    EGameStateActiveBattle,
    /// <summary>
    /// 菜单
    /// </summary>
    EGameStateMenu,
    /// <summary>
    /// 顶部界面
    /// </summary>
    EGameStateTop,
    /// <summary>
    /// 过场界面
    /// </summary>
    EGameLoadingMenu,

    /// <summary>
    /// 赛车强化界面
    /// </summary>
    EGameStateCarStrengthen,
    /// <summary>
    /// 属性界面
    /// </summary>
    EGameStateCarAttrbute,

    //成就
    EGameName,
    /// <summary>
    /// These members take implicit values continuing from the previous one, so inserting or
    /// reordering any entry shifts every later value.
    /// </summary>
    EGameMail,
    EGameShop,
    EGameTalk,
    EGameDaily,
    EGameSystemSet,
    /// <summary>
    /// EGameAbout is the seventh entry after EGameName, whose value is EGameStateNull's 1000 plus
    /// ten, i.e. 1010.
    /// </summary>
    EGameAbout,
    /// <summary>
    /// 成员选择界面
    /// </summary>
    EGameStateHero,
    /// <summary>
    /// 好友系统
    /// </summary>
    EGameStateFriend,
    /// <summary>
    /// 排行榜
    /// </summary>
    EGameStateRank,
    /// <summary>
    /// 队伍界面
    /// </summary>
    EGameStateHeroGroup,
    /// <summary>
    /// 虫洞
    /// </summary>
    EGameStateLevel,

    /// <summary>
    /// Implicit value follows EGameStateLevel; moving it changes the numbers of all states below.
    /// </summary>
    EGameStateotherMode,
    AgainLevel,

    /// <summary>
    /// 刀具界面
    /// </summary>
    EGameStateSeleteItemUp,
    /// <summary>
    /// 武器替换界面
    /// </summary>
    EGameStateItemReplace,
    /// <summary>
    /// 武器碎片提取
    /// </summary>
    EGameStateItemConfig,
    /// <summary>
    /// 武器强化
    /// </summary>
    EGameStateItemStrengthen,
    /// <summary>
    /// 武器进阶
    /// </summary>
    EGameStateItemAdvance,

    /// <summary>
    /// 培养角色界面
    /// </summary>
    EGameStateHeroSelection,
    /// <summary>
    /// 角色强化
    /// </summary>
    EGameStateHeroStrengthen,
    /// <summary>
    /// 角色升阶
    /// </summary>
    EGameStateHeroAdvance,

    /// <summary>
    /// 展示装备
    /// </summary>
    EGameStateShowEquip,
    /// <summary>
    /// 展示宠物
    /// </summary>
    EGameStateShowPet,

    /// <summary>
    /// 战斗主界面
    /// </summary>
    EGameStateFightMainUI,
    /// <summary>
    /// 战斗胜利
    /// </summary>
    EGameStateFightVictoty,
    /// <summary>
    /// 战斗失败
    /// </summary>
    EGameStateFightDefeat,
    /// <summary>
    /// 主角死亡死亡
    /// </summary>
    EGameStateFightDeath,


    /// <summary>
    /// 战斗暂停
    /// </summary>
    EGameStateFightPause,

    /// <summary>
    /// 战斗开始倒计时
    /// </summary>
    EGameStateFightCountDown,
    /// <summary>
    /// 危险界面
    /// </summary>
    EGameStateFightWarning,

    /// <summary>
    /// 战斗录制
    /// </summary>
    EGameStateFightWinText,

    /// <summary>
    /// 对话界面
    /// </summary>
    EGameStateDialogue,
    /// <summary>
    /// 战斗前对话框
    /// </summary>
    EGameStateDiaglg,
    /// <summary>
    /// 战斗后对话框
    /// </summary>
    EGameStateDiaglg2,
    /// <summary>
    /// Dialog states continue the implicit sequence started at 1000; keep new entries at the end if
    /// stored values must stay stable.
    /// </summary>
    EGameStateDialogNet,
    EGameStateDialogMainCity,
    EGameStateDiaglgSecretUrl,
    /// <summary>
    /// 战斗动画
    /// </summary>
    EGameStateBattleClearing,

    /// <summary>
    /// 最后界面结算
    /// </summary>
    EGameStateFinal,
    /// <summary>
    /// 战斗退出
    /// </summary>
    EGameStateExitFight,

    /// <summary>
    /// Last members of the 1000-based sequence; appending here leaves earlier values unchanged.
    /// </summary>
    EGameStateExitToChooseLevel,
    EGameExitDialog,
}
