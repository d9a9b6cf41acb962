using UnityEngine;

public class GameSetting
{
    public static GameSettingData instance;

    //通过此静态变量获取
    public static GameSettingData Instance
    {
        get
        {
            // A failed load leaves instance null, so each later access retries the load and logs
            // again.
            if (instance == null)
            {
                //从resources加载GameSetting.asset配置文件
                instance = Resources.Load("Data/GameSetting") as GameSettingData;
                if (instance == null)
                {
                    Debug.Log("can't find GameSetting Data Please Check File:../Resources/Data/GameSetting.asset");
                }
            }
            return instance;
        }
    }
}

//自定义一个存储数据类
public class GameSettingData : ScriptableObject
{
    [Header("敌方飞机轰炸频率（最小cd ， 最大cd）")]
    public Vector2 RobotPlaneCD;

    [Header("开启全章节")]
    public bool IsOpenAllGrade;

    [Header("开启全关卡")]
    public bool OPENALLLEVEL;

    [Header("Boss被击中颤动反馈 力度 持续时间 次数")]
    public Vector3 HitedShakeOfBoss;

    [Header("礼包参数控制")]

    //0为普通大礼包样式 1为文字样式
    public int ButtonName;

    //【优先级别最高】0为普通版本 1 CPS版本 2 版本(CheckVersion) 3 虚拟版本（Ceshi）
    public int GifSort;

    //价格的展示方式 0为数字+￥ 1为绘质图片 总的价格
    public int PriceType;

    //防止多次点击 （扫光）0为关闭 1为打开
    public int ButtonClickScan;

    //返回角色选择界面 0为关闭 1为打开
    public int RoleToBack;

    //战斗界面返回角色选择界面 0禁用 1打开
    public int BattleToChoose;

    //战斗失败 0为关闭 1打开
    public int BattleOver;

    //战斗失败界面是否开启复活 0禁用 1打开
    public int BattleRevive;

    //临时开启（飞机 商店 奖励界面付费点 0禁用 1打开
    public int BattleFly;

    //仿冒界面是否显示 0隐藏  1显示
    public int YiMao;

    //信任度界面是否显示 0  隐藏 1显示
    public int FingerIsShow;

    //信任度界面是否居中显示  0不居中  1居中
    public int FingerIsMiddle;

    //切换资源绑定按钮
    public int MscIsShow;

    //支付显示渠道 0默认渠道 1CPS渠道
    public int PriceMscIsShow;

    //选择无尽 0为隔离 1为不隔离
    public int EndLessToChoose;

    //判断按钮显示
    public int ButtonPriceShow;

    //判断是否引导礼包
    public int IsCanGuideSuperGift;

    //判断是否开启试玩
    public int IsOnTrial;

    //判断左下角免费商品引导礼包
    public int GuideGif;

    //判断跳转到下一关
    public int IsChanllenge;

    //判断礼包关闭样式
    public int GifCloseButtonStyle;

    //版本公告地址
    public string VersionNoticeUrl;
}
