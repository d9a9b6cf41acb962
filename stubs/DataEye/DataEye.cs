// Stands in for the DataEye analytics SDK (DCAgent, DCConfigParams, DCEvent, DCLevels,
// DCVirtualCurrency; its enums are in src/DCAccount.cs and src/DCTaskType.cs). Each call prints
// one line to standard output. Nothing is sent anywhere and there is no server: online
// parameters are always the defaults given, and no update callback is ever made.
using System;

/// <summary>The SDK's entry point.</summary>
public class DCAgent
{
    private static readonly DCAgent instance = new DCAgent();

    public static DCAgent getInstance()
    {
        return instance;
    }

    public void initWithAppIdAndChannelId(string appId, string channelId)
    {
        DataEyeLog.Print("DCAgent.initWithAppIdAndChannelId", appId, channelId);
    }
}

/// <summary>Online parameters; with no server each one is its default.</summary>
public static class DCConfigParams
{
    private static string callbackObject;
    private static string callbackMethod;

    /// <summary>Returns defaultValue: no parameter is ever fetched.</summary>
    public static int getParameterInt(string key, int defaultValue)
    {
        DataEyeLog.Print("DCConfigParams.getParameterInt", key, defaultValue);
        return defaultValue;
    }

    /// <summary>Holds the object and method the SDK would message after an update; never called.</summary>
    public static void setUpdateCallBack(string gameObjectName, string methodName)
    {
        callbackObject = gameObjectName;
        callbackMethod = methodName;
        DataEyeLog.Print("DCConfigParams.setUpdateCallBack", gameObjectName, methodName);
    }

    /// <summary>Prints only: there is nothing to fetch, so the held callback is not made.</summary>
    public static void update()
    {
        DataEyeLog.Print("DCConfigParams.update", callbackObject, callbackMethod);
    }
}

public static class DCEvent
{
    public static void onEvent(string eventId)
    {
        DataEyeLog.Print("DCEvent.onEvent", eventId);
    }
}

public static class DCLevels
{
    public static void begin(string levelId)
    {
        DataEyeLog.Print("DCLevels.begin", levelId);
    }

    public static void complete(string levelId)
    {
        DataEyeLog.Print("DCLevels.complete", levelId);
    }

    public static void fail(string levelId, string failPoint)
    {
        DataEyeLog.Print("DCLevels.fail", levelId, failPoint);
    }
}

public static class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType,
        string paymentType)
    {
        DataEyeLog.Print("DCVirtualCurrency.paymentSuccess", orderId, iapId, currencyAmount, currencyType, paymentType);
    }
}

/// <summary>Prints "DataEye call arg arg ..." on one line.</summary>
internal static class DataEyeLog
{
    internal static void Print(string call, params object[] args)
    {
        Console.WriteLine("DataEye " + call + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
    }
}
