/*
 * Receives string messages from the platform side, turns them into typed values and passes them to
 * the delegates held by zSDKInterface.instance. Payment messages are parsed into a zSDKPayResult,
 * a platform name is mapped to an SDKPlatform value, and personal data is split into a key and a
 * value. Each handler checks its delegate for null first, so a message that arrives with no
 * listener registered is dropped. The Windows implementation calls these methods directly, so it
 * follows the same path.
 */
using UnityEngine;
using System;

public class zSDKCallback : MonoBehaviour {

    private static zSDKCallback _instance;

    public static zSDKCallback instance
    {
        get
        {
            // Created on first access as a new GameObject that survives scene loads, so later
            // calls reuse the same component.
            if ( _instance == null)
            {
                _instance = new GameObject("zSDKCallback").AddComponent<zSDKCallback>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void Init()
    {
    }

    public void OnPaySuccess( string orderData)
    {
        zSDKPayResult sdkPayResult = new zSDKPayResult();
        zTools.zClassDeserialize(sdkPayResult, orderData);
        if (zSDKInterface.instance.paySuccessCallback != null)
        {
            zSDKInterface.instance.paySuccessCallback(sdkPayResult);
        }
    }

    public void OnPayFailed(string orderData)
    {
        zSDKPayResult sdkPayResult = new zSDKPayResult();
        zTools.zClassDeserialize(sdkPayResult, orderData);
        if (zSDKInterface.instance.payFailedCallback != null)
        {
            zSDKInterface.instance.payFailedCallback(sdkPayResult);
        }
    }

    public void OnSDKExit(string str)
    {
        if (zSDKInterface.instance.onSDKExitCallback != null)
        {
            zSDKInterface.instance.onSDKExitCallback();
        }
    }

    public void SDKPlatform(string str)
    {
        GameManager.GetInstance().GetSDKPlatform();
        // Only these two exact strings select a platform; any other text resets the stored
        // platform to enNone.
        if (str == "CHINA_TELECOM_EGAME")
        {
            zSDKInterface.instance.SetSDKPlatform(zSDKInterface.SDKPlatform.enDX);
        }
        else if (str == "CHINA_UNICOM_WO")
        {
            zSDKInterface.instance.SetSDKPlatform(zSDKInterface.SDKPlatform.enLT);
        }
        else
        {
            zSDKInterface.instance.SetSDKPlatform(zSDKInterface.SDKPlatform.enNone);
        }
    }

    public void GetPersonal(string str)
    {
        // Splits at the first colon, so "a:b:c" gives key "a" and value "b:c"; the text must
        // contain a colon.
        string key = str.Substring(0, str.IndexOf(":"));
        string value = str.Substring(str.IndexOf(":")+1);

        if (zSDKInterface.instance.getPersonalCallback != null)
        {
            zSDKInterface.instance.getPersonalCallback(key, value);
        }
        
    }

}
