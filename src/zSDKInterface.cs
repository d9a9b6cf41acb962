/*
 * Abstract SDK bridge: callers report levels, screens, items and payments through its abstract
 * methods, and replies come back through the public delegate fields, which zSDKCallback invokes.
 * One shared instance is created lazily, and it also keeps the current platform value for
 * subclasses to read and write.
 */
using UnityEngine;

public abstract class zSDKInterface
{
    // 支付成功回调
    public SDKPaySuccessCallback paySuccessCallback;
    // 支付失败回调
    public SDKPaySuccessCallback payFailedCallback;
    // SDK退出回调
    public VoidDelegate onSDKExitCallback;
    //  获取个人信息回调
    public VoidDelegateStringString getPersonalCallback;

    // SDK平台类型
    public enum SDKPlatform{
        /// <summary>
        /// enNone is 0, so currentSDKPlatform starts as enNone until a subclass sets it.
        /// </summary>
        enNone = 0,
        enDX = 1,   // 电信平台
        enLT = 2,   // 联通平台
        enYD = 3    // 移动平台
    }
    //当前SDK平台
    protected SDKPlatform currentSDKPlatform;
    /// <summary>
    /// Used by both the success and the failure field, so both receive a zSDKPayResult.
    /// </summary>
    public delegate void SDKPaySuccessCallback(zSDKPayResult param);

    #region API
    public abstract void Init();
    public abstract void Pay(zSDKPayParam param);
    public abstract void OnSDKExit();

    //充值平台编号（游戏内部使用）
    public abstract int GetChannelId();

    //进入关卡
    public abstract void ToLevel(string levelId);
    //退出关卡，是否正常通关
    public abstract void ExitLevel(string levelId, bool isSuccess);

    public abstract void ToStore();
    public abstract void ExitStore();

    // 进入结算
    public abstract void ToSettlement();
    public abstract void ExitSettlement();

    // 进入主界面
    public abstract void ToMainView();
    public abstract void ExitMainView();

    // 获得道具，道具ID，获得类型ID
    public abstract void GetEquipment(string quipmentId, int getType);

    // 消费道具，道具ID
    public abstract void ConsumeEquipment(string quipmentId, int remainQty);

    //显示道具销售页面统计
    public abstract void PopupSale(string popupId);

    //更多游戏
    public abstract void MoreGame();

    // 获取个人信息
    public abstract void GetPersonal(string key);

    // 获取SDK平台
    public abstract SDKPlatform GetSDKPlatform();
    // 设置SDK平台
    public abstract void SetSDKPlatform(SDKPlatform platform);

    #endregion

    private static zSDKInterface _instance;
    public static zSDKInterface instance
    {
        get
        {
            // On first access this always builds the Android implementation, whatever the running
            // platform; the other subclasses are never chosen here.
            if (_instance == null)
            {
                _instance = new zSDKInterfaceAndroid();
            }
            return _instance;
        }
    }
}
