/*
 * Android implementation that forwards each call to Java through Unity's JNI helpers and, for most
 * calls, also records an analytics event. Init and OnSDKExit call static methods on the
 * UnityPlayer class. Every other call first fetches that class's currentActivity object and then
 * calls the method of the same name on it. Level calls report to DCLevels, while screen and item
 * calls report to DCEvent, using the method's own name as the event id. The platform value is only
 * stored here, and zSDKCallback.SDKPlatform sets it.
 */
using UnityEngine;

public class zSDKInterfaceAndroid : zSDKInterface
{
    private AndroidJavaClass sdkClass;
    public zSDKInterfaceAndroid()
    {
        // Kept for the object's lifetime; every call below goes through this class handle.
        sdkClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    }

    public override void Init()
    {
        sdkClass.CallStatic("SDKInit");
    }

    public override void Pay(zSDKPayParam param)
    {
        // The request travels as the flat JSON text built by zSDKPayParam.GetObjectString. Pay
        // returns nothing; zSDKCallback.OnPaySuccess and OnPayFailed are where payment results
        // become a zSDKPayResult.
        string jsonStr = zTools.zClassSerialize(param);
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SDKPay", new object[] { jsonStr});
    }

    public override void OnSDKExit()
    {
        sdkClass.CallStatic("SDKExit");
    }

    public override int GetChannelId()
    {
            // Fixed at 1, as in the other implementations.
            return 1;
    }
 
    public override void ToLevel(string levelId)
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java call runs first, then DCLevels.begin starts tracking under the same id.
        jo.Call("ToLevel", levelId);

        DCLevels.begin(levelId);
    }

    public override void ExitLevel(string levelId, bool isSuccess)
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ExitLevel", levelId, isSuccess);

        // Success completes the level in DCLevels; any other outcome records a failure with an
        // empty reason.
        if (isSuccess)
        {
            DCLevels.complete(levelId);
        }
        else
        {
            DCLevels.fail(levelId, string.Empty);
        }
    }

    public override void ToStore()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ToStore");

        DCEvent.onEvent("ToStore");
    }

    public override void ExitStore()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ExitStore");

        DCEvent.onEvent("ExitStore");
    }

    public override void ToSettlement()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ToSettlement");

        DCEvent.onEvent("ToSettlement");
    }

    public override void ExitSettlement()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ExitSettlement");

        DCEvent.onEvent("ExitSettlement");
    }

    public override void ToMainView()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ToMainView");

        DCEvent.onEvent("ToMainView");
    }

    public override void ExitMainView()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ExitMainView");

        DCEvent.onEvent("ExitMainView");
    }

    public override void GetEquipment(string quipmentId, int getType)
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        // The item id and type go to Java, but the analytics event records only the name
        // GetEquipment.
        jo.Call("GetEquipment", quipmentId, getType);

        DCEvent.onEvent("GetEquipment");
    }

    public override void ConsumeEquipment(string quipmentId, int remainQty)
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ConsumeEquipment", quipmentId, remainQty);

        DCEvent.onEvent("ConsumeEquipment");
    }

    public override void PopupSale(string popupId)
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("PopupSale", popupId);

        DCEvent.onEvent("PopupSale");
    }

    public override void MoreGame()
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("MoreGame");

        DCEvent.onEvent("MoreGame");
    }

    public override void GetPersonal(string key)
    {
        AndroidJavaObject jo = sdkClass.GetStatic<AndroidJavaObject>("currentActivity");
        // Returns nothing and logs no event; zSDKCallback.GetPersonal is the entry that splits a
        // key:value reply and hands it to getPersonalCallback.
        jo.Call("GetPersonal", key);
    }

    public override SDKPlatform GetSDKPlatform()
    {
        // Returns whatever SetSDKPlatform last stored, and enNone until it is first called.
        return currentSDKPlatform;
    }

    public override void SetSDKPlatform(SDKPlatform platform)
    {        
        currentSDKPlatform = platform;
    }
}
