/*
 * Desktop implementation that simulates the SDK inside the game. Payments go through an in-game
 * dialog, personal data comes from GameTools, and the platform name is read from GameData. Results
 * are routed through zSDKCallback just as device replies are, so the delegate handlers run the
 * same way. Analytics calls to DCLevels and DCEvent match the Android ones, but no Java calls are
 * made.
 */
using UnityEngine;

public class zSDKInterfaceWindows : zSDKInterface
{
    public override void Init()
    {
    }

    public override void Pay(zSDKPayParam param)
    {
        SDKPayDialog payDlg = GameManager.GetInstance().uiPayDialog.GetComponent<SDKPayDialog>();
        payDlg.SetVisible(true);

        // Both outcomes serialize the original request and pass it to zSDKCallback, which parses
        // it as a zSDKPayResult. Its productId is read as an int, so the request's productId text
        // must be numeric.
        payDlg.addConfirmCB((go) =>
        {
            zSDKCallback.instance.OnPaySuccess(zTools.zClassSerialize(param));
        });
        payDlg.addCancleCB((go) =>
        {
            zSDKCallback.instance.OnPayFailed(zTools.zClassSerialize(param));
        });
    }

    public override void OnSDKExit()
    {
    }

    public override int GetChannelId()
    {
        return 1;
    }

    public override void ToLevel(string levelId)
    {
        DCLevels.begin(levelId);
    }

    public override void ExitLevel(string levelId, bool isSuccess)
    {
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
        DCEvent.onEvent("ToStore");
    }

    public override void ExitStore()
    {
        DCEvent.onEvent("ExitStore");
    }

    public override void ToSettlement()
    {
        DCEvent.onEvent("ToSettlement");
    }

    public override void ExitSettlement()
    {
        DCEvent.onEvent("ExitSettlement");
    }

    public override void ToMainView()
    {
        DCEvent.onEvent("ToMainView");
    }

    public override void ExitMainView()
    {
        DCEvent.onEvent("ExitMainView");
    }

    public override void GetEquipment(string quipmentId, int getType)
    {
        DCEvent.onEvent("GetEquipment");
    }

    public override void ConsumeEquipment(string quipmentId, int remainQty)
    {
        DCEvent.onEvent("ConsumeEquipment");
    }

    public override void PopupSale(string popupId)
    {
        DCEvent.onEvent("PopupSale");
    }

    public override void MoreGame()
    {
        DCEvent.onEvent("MoreGame");
    }

    public override void GetPersonal(string key)
    {
        int ret = GameTools.GetPersonal(key);
        // Builds "key:value" synchronously, so key "a" with value 3 gives "a:3". A key that itself
        // contains a colon is split at that colon instead.
        string str = key + ":"+ret;
        zSDKCallback.instance.GetPersonal(str);
    }

    public override SDKPlatform GetSDKPlatform()
    {
        // The stored value is resolved only while it is enNone. "dx", "yd" and "lt" map to their
        // platforms; any other text leaves enNone, so the lookup repeats on the next call.
        if (currentSDKPlatform == SDKPlatform.enNone)
        {
            string removePlatform = GameData.GetInstance().SDKPlatform;
            if (removePlatform == "dx")
            {
                currentSDKPlatform = SDKPlatform.enDX;
            }
            else if (removePlatform == "yd")
            {
                currentSDKPlatform = SDKPlatform.enYD;
            }
            else if (removePlatform == "lt")
            {
                currentSDKPlatform = SDKPlatform.enLT;
            }
            else
            {
                currentSDKPlatform = SDKPlatform.enNone;
            }
        }
        return currentSDKPlatform;
    }

    public override void SetSDKPlatform(SDKPlatform platform)
    {
        // Overrides the cached value; setting enNone makes the next GetSDKPlatform read GameData
        // again.
        currentSDKPlatform = platform;
    }
}
