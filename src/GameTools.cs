/*
 * Static helpers shared by the game's screens: global flags that scenes set and read, events for
 * money and super-count changes, plain-text save files under the persistent data path, NGUI popups
 * for warnings, purchases and rewards, asset-bundle loading, car tint from the car table, and
 * lookup of GameSetting values by name. No instance state is kept; every field and method is
 * static, so a flag set by one screen stays set for the rest of the run until some caller changes
 * it.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Globalization;

public class GameTools
{
    public static bool IsOpenGifByShop = false;
    public static bool IsBackByNoOverLevel = false;
    public static bool IsChooseEndLess = false;
    public static bool IsGoToMainUI = false;
    public static bool IsHaveUIMap = false;//有无关卡界面
    public static bool IsBackUIMap = false;
    public static bool IsBackUIMainMenu = false;

    public static bool IsGuideOne = false;   //是否是首次开启  可到达选择界面
    public static bool IsGuideTwo = false;   //是否是首次开启  可到达战斗界面  升天节点中
    public static bool IsLevelSucc = false;
    public static bool IsTestCar = false;

    public static bool IsQuit = false;

    public static bool IsUsedMoney;
    public static bool IsUsedGold;
    public static string MoneyNoEnough = "金币不够!";
    public static string GoldNoEnough = "钻石不够!";

    public static bool IsIphone = false; //是否是手机

    public static bool IsFirstLogin = false;

    public static bool IsBattle = true;

    public static bool IsChooseLevel = false;//关卡 选车

    public static bool IsCanSave = true;

    public static bool IsFirstLoad = true;

    public static bool IsLoadView = false;
    /// <summary>
    /// Captured once when the class is first used; each cache file path is this directory, a "/"
    /// and the relative name.
    /// </summary>
    public static string CachePlayerDataPath = Application.persistentDataPath;

    public static bool IsClickModel = true;
    public static bool IsMainVeiw = true;
    public static bool IsRole = false;

    public static System.Action BuyCarHandler;
    public static System.Action BuyRoleHandler;
    public static ModelAnimation ModelScr;
    private static VoidDelegateInt personalCallback;
    private static Dictionary<string, int> personalValues;


    public static void SetPlatform()
    {
        IsIphone = false;
    }
    #region 获取对象类

    /// <summary>
    /// Every name here has a matching case in GetPersonal, so looping over this array and calling
    /// GetPersonal never reaches the default case.
    /// </summary>
    public static string[] GiftTypes = { "ButtonName", "GifSort", "PriceType", "ButtonClickScan", "RoleToBack",
                                         "BattleToChoose", "BattleOver", "BattleRevive", "BattleFly", "YiMao",
                                         "FingerIsShow", "FingerIsMiddle", "MscIsShow", "PriceMscIsShow","EndLessToChoose",
                                         "ButtonPriceShow","IsCanGuideSuperGift","IsOnTrial", "GuideGif","IsChanllenge","GifCloseButtonStyle"};

    public delegate void Finish<T>(T t);

    public delegate void Finish();

    public delegate void ChangeSuperNumDelegate(int num);

    public delegate void Finish02(string name, Object go);

    public delegate void Finish01(string text, string name);

    public delegate void MoneyChange();

    public static event MoneyChange MoneyChangEvent;

    /// <summary>
    /// The null check makes raising the event with no subscribers a no-op.
    /// </summary>
    public static void ChangeMoney()
    {
        if (MoneyChangEvent != null)
        {
            MoneyChangEvent();
        }
    }
    public static ChangeSuperNumDelegate SuperNumChangeEvent;
    public static void ChangeSuperNum(int num)
    {
        if(SuperNumChangeEvent!=null)
        {
            SuperNumChangeEvent(num);
        }
    }
    public static void PrintDictionKey(System.Collections.IDictionary dic)
    {
        foreach (object item in dic.Keys)
        {
            Debug.Log(item);
        }
    }
    public static string LoadDataByFile(string path)
    {
        // For example "save.txt" becomes the persistent data directory plus "/save.txt". A missing
        // file is created empty and the call returns an empty string.
        path = CachePlayerDataPath + "/" + path;
        if (!File.Exists(path))
        {
            File.Create(path).Close();
            return string.Empty;
        }
        using (StreamReader sr = new StreamReader(path, System.Text.Encoding.Default))
        {
            string line;
            StringBuilder str = new StringBuilder();
            while ((line = sr.ReadLine()) != null)
            {
                // AppendLine ends each line with Environment.NewLine, so a file holding lines "a"
                // and "b" comes back as "a", newline, "b", newline, even when the file had no
                // final line break.
                str.AppendLine(line);
            }
            return str.ToString();
        }
    }
    public static void WriteToCacheFile(string path, string myString)
    {
        path = CachePlayerDataPath + "/" + path;
        WriteByUTF8(path, myString);
    }
    public static void WriteByUTF8(string path, string myString)
    {
        // append is false, so the file is overwritten; WriteLine adds a trailing newline, which
        // LoadDataByFile then returns as part of the content.
        StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);
        UTF8Encoding utf8 = new UTF8Encoding();
        byte[] encodedBytes = utf8.GetBytes(myString.ToCharArray());
        string utf8String = utf8.GetString(encodedBytes);
        sw.WriteLine(utf8String);
        sw.Flush();
        sw.Close();
    }
    public static bool StringIsEmptyOrNull(string data)
    {
        // Also true for whitespace-only text: "  " trims to an empty string.
        if (string.IsNullOrEmpty(data) || data.Trim() == string.Empty)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取路径最后结点
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetLastPathName(string path)
    {
        // "UI/Panel/Button" gives "Button"; a trailing slash gives an empty string, and a path
        // with no slash is returned whole.
        string[] array = path.Split('/');
        return array[array.Length - 1];
    }

    public static string RemoveLast(string data)
    {
        // Drops one character: "abc" gives "ab"; an empty string throws because the length becomes
        // -1.
        return data.Substring(0, data.Length - 1);
    }
    public static Sprite GetSprite(Texture2D texture)
    {
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        // The sprite covers the whole texture, with its pivot at the centre.
        return Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Thirteen entries, indexed from zero.
    /// </summary>
    public static string[] StrNum = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二", "十三" };
    #endregion


    #region 加载类

    /// <summary>
    /// 添加特效
    /// </summary>
    /// <param name="path"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static GameObject AddEffect(string path, Transform target)
    {
        // The as cast returns null whenever AssetTool.LoadByPath yields something that is not a
        // GameObject.
        return AssetTool.LoadByPath(path) as GameObject;
    }
    public static GameObject OpenUI(string path)
    {
        // Needs a scene object named UI_Root with a child at Anchor/Panel_Bg; the prefab is
        // instantiated under that child through NGUITools.AddChild.
        GameObject GO = Resources.Load(path) as GameObject;
        GameObject root = GameObject.Find("UI_Root");
        Transform trans = root.transform.FindChild("Anchor/Panel_Bg");
        return NGUITools.AddChild(trans.gameObject, GO);
    }
    public static void AddWarn(string warnText)
    {
        // The message travels as JSON under the key "Data" and is shown by pushing the dialog
        // state onto GameManager.
        JsonData jsondata = new JsonData();
        jsondata["Data"] = warnText;
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateDiaglg, jsondata);
    }
    public static void AddBuyWarn()
    {
        GameObject go = NGUITools.AddChild(CInstance<GameManager>.GetInstance()._panelSecond, Resources.Load("Prefabs/UI/UIPoint") as GameObject);
        // Placed at z -500 under the second panel and destroyed once AssetTool's Wait with 2
        // completes, so the popup needs no close call.
        go.transform.localPosition = new Vector3(0, 0, -500);
        AssetTool.Instance.Wait(2, () => { Object.Destroy(go); });


    }
    public static void OpenWarnBuy(string text, bool isRMB, int num, UIBase.MyVoidDelegate callback = null)
    {
        JsonData jsondata = new JsonData();
        jsondata["Data"] = text;
        UIDialog dialog = CInstance<GameManager>.GetInstance().EGameStateDiaglg2(jsondata);
        // OK runs the optional callback first and then closes the dialog; with no callback it only
        // closes.
        dialog.OnClickOKFunc = () =>
         {
             if (callback != null)
             {
                 callback();
             }
             dialog.Close();
         };
        dialog.SetBuyType(isRMB, num);
    }

    /// <summary>
    /// 显示获得道具的 提示信息
    /// </summary>
    /// <param name="goodId">道具种类Id</param>
    /// <param name="goodNum">获得道具数量</param>
    /// <param name="msc">文本</param>
    public static void OpenGetGoodTip(int goodId, int goodNum, string msc = "任务奖励")
    {
        GameObject go = Resources.Load("Prefabs/UI/UI-reward") as GameObject;
        // The name is set on the loaded prefab asset before NGUITools.AddChild makes the instance,
        // which is then initialised with the item id, count and text and placed at z -200.
        go.name = "UI-reward";
        go = NGUITools.AddChild(CInstance<GameManager>.GetInstance()._panelSecond, go);
        go.GetComponent<UIReward>().Init(goodId, goodNum, msc);
        go.transform.localPosition = new Vector3(0, 0, -200);
    }

    /// <summary>
    /// 随机打开礼物
    /// </summary>
    public static void OpenRandomGif()
    {
        // Nothing opens until guide step 31 is finished; after that, GameManager's personal value
        // 5 must come back as 2 for a random role or car gift to open.
        bool canOpen = GameData.GetInstance().GetGuideIsOver(31);

        if (canOpen)
        {
            CInstance<GameManager>.GetInstance().GetPersonal(5, (int personalId) =>
            {
                if (personalId == 2)
                {
                    CInstance<GameManager>.GetInstance().OpenRoleOrCarGifByRandom(null);
                }
            });
        }
    }
    /// <summary>
    /// 清除Assetbundle
    /// </summary>
    /// <param name="assetbundle"></param>
    public static void ClearAssetBundle(AssetBundle assetbundle)
    {
        // Unload(false) frees the bundle but keeps objects already loaded from it.
        assetbundle.Unload(false);
    }
    /// <summary>
    /// 加载一个GameObject
    /// </summary>
    /// <param name="assetbundle"></param>
    /// <param name="finish"></param>
    /// <returns></returns>
    public static GameObject GetAsset(string name, AssetBundle assetbundle, Finish<Object> finish = null)
    {
        // Loads everything in the bundle, then returns the GameObject called name, or null if
        // there is none; finish, when given, receives that same result before it is returned.
        assetbundle.LoadAllAssets();
        GameObject car = assetbundle.LoadAsset<GameObject>(name);
        if (finish != null)
        {
            finish(car);
        }
        return car;
    }
    /// <summary>
    /// 加载一个GameObject
    /// </summary>
    /// <param name="assetbundle"></param>
    /// <param name="finish"></param>
    /// <returns></returns>
    public static GameObject GetAssetGameObject(AssetBundle assetbundle, Finish<GameObject> finish = null)
    {
        GameObject[] cars = assetbundle.LoadAllAssets<GameObject>();
        // The bundle is unloaded straight after loading, while the loaded objects stay usable;
        // only the first GameObject is returned, and a bundle with none throws at cars[0].
        ClearAssetBundle(assetbundle);
        if (finish != null)
        {
            finish(cars[0]);
        }
        return cars[0];
    }
    public static void SetCarColor(int colorId, SpriteRenderer rander)
    {
        // Car rows start at 1001, so ChooseId 0 reads row "1001", and colorId 2 reads the column
        // "color2".
        int id = GameData.GetInstance().NewCarData.ChooseId + 1001;
        string color = LocalData.GetValue("car", id.ToString(), "color" + colorId);
        SetCarRender(color, rander);
    }

    static void SetCarRender(string colorString, SpriteRenderer rander)
    {
        // The cell holds hue, saturation and value separated by ";": "30;80;0.75" gives _Hue 30,
        // _Saturation 80 and _Value 0.75. Hue and saturation must be whole numbers, and value is
        // parsed with the invariant culture, so "." is the decimal point on any device. Reading
        // rander.material gives this renderer its own material instance, so other sprites that
        // shared the material keep their colour.
        string[] array = colorString.Split(';');
        int h = int.Parse(array[0].Trim());
        int s = int.Parse(array[1].Trim());
        float v = float.Parse(array[2].Trim(), CultureInfo.InvariantCulture);
        rander.material.SetInt("_Hue", h);
        rander.material.SetInt("_Saturation", s);
        rander.material.SetFloat("_Value", v);
    }
    /// <summary>
    /// Maps a GiftTypes name to the matching GameSetting field; names match case-sensitively, and
    /// any other key returns -1.
    /// </summary>
    public static int GetPersonal(string key)
    {
        switch (key)
        {
            case "ButtonName":
                return GameSetting.Instance.ButtonName;
            case "GifSort":
                return GameSetting.Instance.GifSort;
            case "PriceType":
                return GameSetting.Instance.PriceType;
            case "ButtonClickScan":
                return GameSetting.Instance.ButtonClickScan;
            case "RoleToBack":
                return GameSetting.Instance.RoleToBack;
            case "BattleToChoose":
                return GameSetting.Instance.BattleToChoose;
            case "BattleOver":
                return GameSetting.Instance.BattleOver;
            case "BattleRevive":
                return GameSetting.Instance.BattleRevive;
            case "BattleFly":
                return GameSetting.Instance.BattleFly;
            case "YiMao":
                return GameSetting.Instance.YiMao;
            case "FingerIsShow":
                return GameSetting.Instance.FingerIsShow;
            case "FingerIsMiddle":
                return GameSetting.Instance.FingerIsMiddle;
            case "MscIsShow":
                return GameSetting.Instance.MscIsShow;
            case "PriceMscIsShow":
                return GameSetting.Instance.PriceMscIsShow;
            case "EndLessToChoose":
                return GameSetting.Instance.EndLessToChoose;
            case "ButtonPriceShow":
                return GameSetting.Instance.ButtonPriceShow;
            case "IsCanGuideSuperGift":
                return GameSetting.Instance.IsCanGuideSuperGift;
            case "IsOnTrial":
                return GameSetting.Instance.IsOnTrial;
            case "GuideGif":
                return GameSetting.Instance.GuideGif;
            case "IsChanllenge":
                return GameSetting.Instance.IsChanllenge;
            case "GifCloseButtonStyle":
                return GameSetting.Instance.GifCloseButtonStyle;

            default:
                return -1;
        }
    }

    public static void LoadAllAssets(string name, AssetBundle assetbundle)
    {
        // Unity's null check on the bundle; a missing bundle is only logged, with its name, and
        // nothing is loaded.
        if (assetbundle)
        {
            assetbundle.LoadAllAssets();
        }
        else
        {
            Debug.LogError(name + "资源为空");
        }
    }
    #endregion
}
