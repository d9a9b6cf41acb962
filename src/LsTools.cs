/*
 * Static helpers for a Unity game built on NGUI: they load prefabs and resources, add, find and
 * destroy child objects, and map positions between 3D cameras, screen space and UI space. They
 * also format times, numbers and Roman numerals, parse strings into floats and vectors, sort
 * panels by depth, and read or write files through the project's own FileUtils and XXTea classes.
 * The class holds no state of its own; a few helpers build on one another, such as the child
 * lookups on GetTransformInChild, the panel queries on GetPanelSorted, and the screen-size helpers
 * on GetScreenScale. The only value kept between runs is the UUID cached in PlayerPrefs.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Xml;
using System.Runtime.InteropServices;
using System.Globalization;

public static class LsTools
{
    #region Loading

    /// <summary>
    /// Works only as a coroutine started through StartCoroutine. Cache lookups use the URL with
    /// version 1. The callback runs once the download finishes and gets the WWW itself, so the
    /// caller must check its error and data.
    /// </summary>
    public static IEnumerator LoadTest(string url, LoadCallBackDelegate cb)
    {
        WWW www = WWW.LoadFromCacheOrDownload(url, 1);

        yield return www;
        cb(www);
    }

    public delegate void LoadCallBackDelegate(WWW www);

    public static GameObject LoadPrefab(string path)
    {
        // A missing resource and a resource that is not a GameObject both fail the cast, so both
        // return null after the log.
        GameObject obj = Resources.Load(path) as GameObject;
        if (obj == null)
        {
            Debug.LogError("Load Prefab Error:" + path);
            return null;
        }

        return (obj != null) ? obj : null;
    }

    #endregion

    #region Child Control
    public static GameObject AddChild(GameObject parent, string path)
    {
        GameObject newGo = null;
        // Loads the prefab from a Resources path and hands it to the GameObject overload, which
        // instantiates it under the parent; a null parent or a failed load logs an error and
        // returns null.
        GameObject goFab = LoadPrefab(path);

        if (parent != null && goFab != null)
        {
            newGo = AddChild(parent, goFab);
        }
        else
        {
            Debug.LogError("Error In Add Child:" + "path:" + path + " parent:" + parent, parent);
        }

        return newGo;
    }
    public static GameObject AddChild(GameObject parent, GameObject go)
    {
        return NGUITools.AddChild(parent, go);
    }
    public static void SafeDestory(UnityEngine.Object obj)
    {
        if (obj)
        {
            if (obj is GameObject)
            {
                GameObject go = obj as GameObject;
                // The object is deactivated before the destroy call so that it stops showing and
                // updating at once.
                NGUITools.SetActive(go, false);
            }

            NGUITools.Destroy(obj);
            obj = null;
        }
    }
    /// <summary>
    /// 设置流层次值
    /// </summary>
    /// <param name="go"></param>
    /// <param name="zOrder"></param>
    public static void SetUIZorder(GameObject go, int zOrder)
    {
        // Only widgets on this object itself get the depth; children keep their own depth values.
        UIWidget[] widgets = go.GetComponents<UIWidget>();
        for (int i = 0, imax = widgets.Length; i < imax; i++)
        {
            var widget = widgets[i];
            widget.depth = zOrder;
        }
    }

    #endregion

    #region gameobj and transform
    public static string GetGameObjectPath(GameObject obj)
    {
        // Builds the path from the object up to the root, putting each parent's name in front,
        // e.g. Root/Panel/Button gives "/Root/Panel/Button".
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }

        return path;
    }
    //e.g:"..../Resources/BBX/Data.txt"  => "BBX/Data.txt"
    public static string FullPathToResourcesPath(string path, bool useExt = true)
    {
        string rp = string.Empty;
        if (path != null && path.Length > 1)
        {
            string srcStr = "Resources/";
            // p1 is the index just after the last "Resources/", or 0 when the path has none. For
            // "Assets/Resources/BBX/Data.txt" with useExt false, p1 points at "BBX" and p2 at the
            // last dot, which gives "BBX/Data".
            int p1 = path.LastIndexOf(srcStr) > -1 ? path.LastIndexOf(srcStr) + srcStr.Length : 0;
            int p2 = path.LastIndexOf(".");
            // A dot missing from the path, or lying before the Resources part, makes p2 fall back
            // to the end of the string so the substring keeps everything after p1.
            if (p2 < p1)
            {
                p2 = path.Length;
            }

            rp = useExt ? path.Substring(p1) : path.Substring(p1, p2 - p1);
        }
        return rp;
    }
    //获取对象下指定子物体
    public static GameObject GetGameObjectInChild(GameObject gobjParent, string name)
    {
        GameObject gobj = null;

        Transform tran = GetTransformInChild(gobjParent, name);
        if (tran != null)
        {
            gobj = tran.gameObject;
        }
        return gobj;
    }

    /// <summary>
    /// 查找所有子对象
    /// </summary>
    /// <param name="gobjParent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject SeekGameObjectByName(GameObject gobjParent, string name)
    {
        if (gobjParent == null)
        {
            return null;
        }

        // Depth-first search that checks the start object itself before its children and returns
        // the first match in child order.
        if (gobjParent.name == name)
        {
            return gobjParent;
        }

        foreach (Transform t in gobjParent.transform)
        {
            GameObject gobj = SeekGameObjectByName(t.gameObject, name);
            if (gobj != null)
            {
                return gobj;
            }
        }

        return null;
    }

    public static Transform GetTransformInChild(GameObject gobjParent, string name)
    {
        Transform trans = null;
        if (gobjParent != null)
        {
            // FindChild looks up a direct child by name, or a slash-separated path below the
            // parent, not a name at any depth; SeekGameObjectByName does the recursive search.
            trans = gobjParent.transform.FindChild(name);
        }

        return trans;
    }

    /// <summary> 
    /// 根据路径获得子节点的某个组建
    /// </summary>
    /// <returns></returns>
    public static T GetComponentInChildByPath<T>(GameObject gobjParent, string path) where T : Component
    {
        Component comp = null;

        // A null parent returns null without logging, while a path that is not found logs an error
        // with the parent as context.
        if (gobjParent == null)
        {
            return null;
        }

        Transform t = GetTransformInChild(gobjParent, path);
        if (t != null)
        {
            comp = t.gameObject.GetComponent<T>();
        }
        else
        {
            Debug.LogError("!!!Can't get transform by path: " + path + " in GetComponentInChildByPath", gobjParent);
        }

        return comp as T;
    }

    /// <summary>
    /// 删除所有子物体
    /// </summary>
    /// <returns></returns>
    public static bool DestoreAllChildren(GameObject gobjParent)
    {
        if (gobjParent == null)
        {
            Debug.LogError("DestoreAllChildren: Parent is null");
            return false;
        }

        Transform t = null;

        t = gobjParent.transform;

        if (!t)
        {
            return false;
        }

        // Destroys each child through SafeDestory; the parent itself stays. Returns true whenever
        // the parent exists, even when it has no children.
        foreach (Transform childT in gobjParent.transform)
        {
            SafeDestory(childT.gameObject);
        }
        return true;
    }
    #endregion

    #region panel sort
    /// <summary>
    /// 获取一个目标GameObject下的所有子对象UIPanel中，depth最大的值
    /// </summary>
    /// <param name="obj">目标GameObject</param>
    /// <param name="includeInactive">是否包含非激活对象</param>
    /// <returns></returns>
    public static int GetMaxTargetDepth(GameObject obj, bool includeInactive = false)
    {
        int _maxDepth = -1;
        List<UIPanel> _PanelDepthList = GetPanelSorted(obj, includeInactive);
        if (_PanelDepthList != null)
        {
            // GetPanelSorted returns panels in ascending depth order, so the last entry holds the
            // highest depth; with no panels the list is null and -1 is returned.
            return _PanelDepthList[_PanelDepthList.Count - 1].depth;
        }
        return _maxDepth;
    }

    /// <summary>
    /// 获取一个目标GameObject下的所有子对象UIPanel中，depth最大的对象值，或depth最小的对象值
    /// </summary>
    /// <param name="target"></param>
    /// <param name="maxDepth">true = 最大值UnityEngin.GameObject、false = 最小值UnityEngin.GameObject</param>
    /// <param name="includeInactive"></param>
    /// <returns></returns>
    public static GameObject GetPanelDepthMaxMin(GameObject target, bool maxDepth, bool includeInactive)
    {
        List<UIPanel> _PanelDepthList = GetPanelSorted(target, includeInactive);
        if (_PanelDepthList != null)
        {
            if (maxDepth)
            {
                // The last element is the deepest panel's object and the first is the shallowest;
                // null when the target has no UIPanel.
                return _PanelDepthList[_PanelDepthList.Count - 1].gameObject;
            }
            return _PanelDepthList[0].gameObject;
        }
        return null;
    }

    class CompareSubPanels : IComparer<UIPanel>
    {
        /// <summary>
        /// Orders panels by ascending depth using the sign of the difference.
        /// </summary>
        public int Compare(UIPanel left, UIPanel right) { return left.depth - right.depth; }
    }

    private static List<UIPanel> GetPanelSorted(GameObject target, bool includeInactive = false)
    {
        // Includes panels on the target itself as well as on its descendants. Inactive objects are
        // included only when the flag asks for them.
        UIPanel[] _PanelArray = target.transform.GetComponentsInChildren<UIPanel>(includeInactive);
        if (_PanelArray.Length > 0)
        {
            List<UIPanel> _PList = new List<UIPanel>(_PanelArray);
            _PList.Sort(new CompareSubPanels());
            return _PList;
        }
        return null;
    }
    #endregion

    public static string GetStreamingAssetPath()
    {
        // Builds the jar URL form used to read StreamingAssets from inside an Android package.
        return "jar:file://" + Application.dataPath + "!/assets/";
    }
    public static BoxCollider ButtonAddBoxCollider(GameObject go)
    {
        BoxCollider bc = go.GetComponent<BoxCollider>();
        UISprite s = go.GetComponent<UISprite>();

        if (!bc)
        {
            bc = go.AddComponent<BoxCollider>();
        }
        if (s)
        {
            // Sizes the collider to the sprite's width and height with zero depth; without a
            // UISprite the collider keeps its current size.
            bc.size = new Vector3(s.width, s.height, 0f);
        }
        return bc;
    }

    public static string GetUUID()
    {
        string uuid;

        string key = "UUID";
        // The first call stores the device identifier under "UUID", and later calls return that
        // stored value.
        if (PlayerPrefs.HasKey(key))
        {
            uuid = PlayerPrefs.GetString(key);
        }
        else
        {
            uuid = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString(key, uuid);
        }
        Debug.Log("guid: " + uuid);

        return uuid;
    }

    public static string[] StringSplit(string txt, string character)
    {
        // The separator is a regular expression pattern, matched case-insensitively, so characters
        // such as "." or "|" act as regex operators unless escaped.
        return Regex.Split(txt, character, RegexOptions.IgnoreCase);
    }
    public static string FormatTime(int seconds)
    {
        if (seconds < 0)
        {
            return "00:00:00";
        }
        // Example: 3725 seconds gives hour 1, minute 2, second 5, so "01:02:05". Hours are not
        // wrapped, so 100 or more hours print with three or more digits.
        int hour = seconds / 3600;
        string strHour = hour < 10 ? "0" + hour.ToString() : hour.ToString();
        int minute = seconds % 3600 / 60;
        string strMinute = minute < 10 ? "0" + minute.ToString() : minute.ToString();
        int second = seconds % 3600 % 60;
        string strSecond = second < 10 ? "0" + second.ToString() : second.ToString();
        return strHour + ":" + strMinute + ":" + strSecond;
    }
    public static string TimeStampToString(int time)
    {
        // Seconds since 1970-01-01 UTC, shown in local time.
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time);
        // Result has the form "yyyy/MM/dd HH:mm:ss" in local time; only month, day and time parts
        // are zero-padded.
        startTime = startTime.ToLocalTime();
        int year = startTime.Year;
        string yearStr = string.Empty + year;
        int month = startTime.Month;
        string monthStr = month < 10 ? "0" + month : string.Empty + month;
        int day = startTime.Day;
        string dayStr = day < 10 ? "0" + day : string.Empty + day;

        int hour = startTime.Hour;
        string hourStr = hour < 10 ? "0" + hour : string.Empty + hour;
        int minute = startTime.Minute;
        string minuteStr = minute < 10 ? "0" + minute : string.Empty + minute;
        int second = startTime.Second;
        string secondStr = second < 10 ? "0" + second : string.Empty + second;


        return yearStr + "/" + monthStr + "/" + dayStr + " " + hourStr + ":" + minuteStr + ":" + secondStr;
    }
    // 四舍五入计算
    public static int MathfRound(float num)
    {
        // Adding 0.5 before flooring rounds halves toward positive infinity: 2.5 gives 3 and -2.5
        // gives -2.
        return Mathf.FloorToInt(num + 0.5f);
    }

    // 取数组的最大值
    public static int GetMax(int[] nums)
    {
        // A null or empty array returns 0. Otherwise the first element seeds the search, so
        // all-negative arrays return their true maximum.
        int max = 0;
        if (nums == null || nums.Length == 0)
        {
            return max;
        }

        max = nums[0];
        foreach (int n in nums)
        {
            if (n > max)
            {
                max = n;
            }
        }

        return max;
    }

    // 获取int类型的位数
    public static int GetIntLength(int i)
    {
        // Counts characters of the decimal text, so a minus sign counts: -42 gives 3.
        return i.ToString().Length;
    }
    // 在枚举list中寻找对应的值 返回角标 
    public static int FindIndexValInArr(object value, params object[] arr)
    {
        int reIndex = -1;

        for (int i = 0; i < arr.Length; i++)
        {
            // Both operands are typed object, so == compares references. Boxed numbers or enums
            // with equal values match only if they are the same boxed instance.
            if (arr[i] == value)
            {
                reIndex = i;
                break;
            }
        }
        return reIndex;
    }

    //combine objects
    public static Hashtable Hash(params object[] args)
    {
        // Arguments are taken as key, value pairs. An odd count returns null, and a repeated key
        // makes Hashtable.Add throw.
        Hashtable hashtable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            return null;
        }
        else
        {
            for (int i = 0; i < args.Length - 1; i += 2)
            {
                hashtable.Add(args[i], args[i + 1]);
            }

            return hashtable;
        }
    }


    /// <summary>
    /// 获取物体材质
    /// </summary>
    /// <param name="gobj"></param>
    /// <param name="materialName"></param>
    public static void SetGameObjMaterial(GameObject gobj, string materialName)
    {
        UnityEngine.Object material = Resources.Load("Materials/" + materialName);
        // The loaded material is instantiated so the renderer gets its own copy and the shared
        // asset is not changed; gobj must have a Renderer.
        Material copy = material != null ? UnityEngine.Object.Instantiate(material) as Material : null;
        if (gobj != null && copy != null)
        {
            gobj.GetComponent<Renderer>().material = copy;
        }
        else
        {
            Debug.LogError("can't find material:" + materialName, gobj);
        }
    }

    public static string Num2RomanTxt(int n)
    {
        int[] arr = new int[13];
        string[] arrs = new string[13];
        int p = 0;
        string s = string.Empty;
        arr[0] = 1000; arr[1] = 900;
        arr[2] = 500; arr[3] = 400;
        arr[4] = 100; arr[5] = 90;
        arr[6] = 50; arr[7] = 40;
        arr[8] = 10; arr[9] = 9;
        arr[10] = 5; arr[11] = 4;
        arr[12] = 1;
        arrs[0] = "M"; arrs[1] = "CM";
        arrs[2] = "D"; arrs[3] = "CD";
        arrs[4] = "C"; arrs[5] = "XC";
        arrs[6] = "L"; arrs[7] = "XL";
        arrs[8] = "X"; arrs[9] = "IX";
        arrs[10] = "V"; arrs[11] = "IV";
        arrs[12] = "I";
        // Greedy conversion: takes the largest value that still fits and appends its symbol, e.g.
        // 1994 gives M, CM, XC, IV, so "MCMXCIV". Zero or negative input returns an empty string;
        // the final 1 entry always brings n to zero, so p stays within the arrays.
        while (n > 0)
        {
            while (n >= arr[p])
            {
                n -= arr[p];
                s += arrs[p];
            }
            p++;
        }
        return s;
    }

    /// <summary>
    /// float转换成百分比
    /// </summary>
    /// <param name="fVal"></param>
    public static string Float2Percent(float fVal)
    {
        // Mathf.Round uses banker's rounding on exact halves, so 0.456 gives "46%" and 0.125 gives
        // "12%".
        return Mathf.Round(fVal * 100).ToString() + "%";
    }
    /// <summary>
    /// object类型float转换成float类型  如果接受值为null 返回0
    /// </summary>
    /// <param name="FloatString"></param>
    /// <returns></returns>
    public static float Str2Float(object FloatString)
    {
        if (FloatString == null)
        {
            return 0;
        }
        float fValue;
        // Parses the object's text with the current culture; unparsable text, like null, yields 0.
        if (float.TryParse(FloatString.ToString(), out fValue))
        {
            return fValue;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 设置UI位置通过3dobj
    /// </summary>
    /// <param name="gobj2d"></param>
    /// <param name="gobj3d"></param>
    public static void SetUIPosBy3DGameObj(GameObject gobj2d, GameObject gobj3d, Camera camer3d, Camera camera2d, Vector3 offset)
    {
        // Viewport coordinates link the two cameras: the 3D camera maps the object into 0 to 1
        // screen fractions, and the UI camera maps those back into its own world space.
        Vector3 position = camer3d.WorldToViewportPoint(gobj3d.transform.position);
        Vector3 UIPosition = camera2d.ViewportToWorldPoint(position);
        // Z is cleared so the widget sits on the UI plane whatever the object's distance from the
        // 3D camera.
        UIPosition.z = 0;

        gobj2d.transform.position = UIPosition + offset;
    }
    /// <summary>
    /// 获取位置byIU
    /// </summary>
    /// <param name="gobj3d"></param>
    /// <param name="camer3d"></param>
    /// <param name="camera2d"></param>
    /// <returns></returns>
    public static Vector3 GetUIPosBy3DGameObj(GameObject gobj3d, Camera camer3d, Camera camera2d, Vector3 offset)
    {
        Vector3 position = camer3d.WorldToViewportPoint(gobj3d.transform.position);
        Vector3 UIPosition = camera2d.ViewportToWorldPoint(position);
        UIPosition.z = 0;
        return UIPosition + offset;
    }
    /// <summary>
    /// 获取位置byIU
    /// </summary>
    /// <param name="gobj3d"></param>
    /// <param name="camer3d"></param>
    /// <param name="camera2d"></param>
    /// <returns></returns>
    public static Vector3 GetUIPosBy3DGameObj(GameObject gobj3d, Camera camer3d, Camera camera2d)
    {
        return GetUIPosBy3DGameObj(gobj3d, camer3d, camera2d, Vector3.zero);
    }
    /// <summary>
    /// 检查层是否可被穿透
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    public static bool IsEnableTouchLayer(Camera cameraSeeTheLayer, string layer)
    {
        bool isEnableTouch = false;
        string rayHitLayers = string.Empty;

        Vector3 tempPos = Input.mousePosition;
        // Casts a ray from the mouse position through the given camera and gathers the layer names
        // of every collider hit along it.
        tempPos.z = 10;
        Ray ray = cameraSeeTheLayer.ScreenPointToRay(tempPos);
        RaycastHit[] rayHitArray = Physics.RaycastAll(ray);

        if (rayHitArray != null)
        {
            foreach (RaycastHit hit in rayHitArray)
            {
                GameObject go = hit.collider.gameObject;
                if (go != null)
                {
                    rayHitLayers += LayerMask.LayerToName(go.layer);
                }
            }
        }
        if (!string.IsNullOrEmpty(rayHitLayers))
        {
            // The check runs on the joined names, so a match anywhere in the combined text counts,
            // including a layer name that only contains the given text.
            if (rayHitLayers.Contains(layer))
            {
                isEnableTouch = true;
            }
        }
        return isEnableTouch;
    }
    /// <summary>
    /// 检测往一个方向发射射线是否能碰撞到制定层级的Collider
    /// </summary>
    /// <param name="ori"></param>
    /// <param name="direction"></param>
    /// <param name="distance"></param>
    /// <param name="layermaskname"></param>
    /// <returns></returns>
    public static Collider GetColliderInDirection(GameObject ori, Vector3 direction, float distance, string layermaskname)
    {
        Debug.DrawRay(ori.transform.position, direction);
        var mask = 1 << LayerMask.NameToLayer(layermaskname);
        Collider col = null;
        RaycastHit[] rayhits = Physics.RaycastAll(ori.transform.position, direction, distance, mask);
        // Keeps the closest hit among all hits on the named layer. Hits at 1000 units or farther
        // are never chosen, even if distance allows them.
        float hitdistance = 1000;
        foreach (RaycastHit rayhit in rayhits)
        {
            if (rayhit.distance < hitdistance)
            {
                hitdistance = rayhit.distance;
                col = rayhit.collider;
            }
        }
        return col;
    }

    /// <summary>
    /// 计算多个显示物体包围盒大小（主要是将模型拆分后重新计算大小适应相机缩放）
    /// </summary>
    /// <param name="gobjs"></param>
    /// <returns></returns>
    public static Bounds GetBoundsOfMultiGobj(GameObject[] gobjs)
    {
        // The first object's bounds seed the result, so an empty array throws. Every object must
        // have a Renderer.
        GameObject obj = gobjs[0];
        Bounds bounds = obj.GetComponent<Renderer>().bounds;
        foreach (GameObject gobj in gobjs)
        {
            bounds.Encapsulate(gobj.GetComponent<Renderer>().bounds);
        }
        return bounds;
    }

    public static float[] StringToFloats(string strFloats)
    {
        // Parses underscore-separated values with the invariant culture, e.g. "1.5_2_3" gives
        // {1.5, 2, 3}. An empty segment is logged and then makes float.Parse throw.
        var strNumList = strFloats.Split('_');
        var floats = new float[strNumList.Length];
        for (int i = 0; i < strNumList.Length;i++ )
        {
            var strNum = strNumList[i];
            if (string.IsNullOrEmpty(strNum))
            {
                Debug.LogError("LsTools StringToFloats Error:stringToFloats");
            }
            floats[i] = float.Parse(strNum, CultureInfo.InvariantCulture);
        }
        return floats;
    }

    /// <summary>
    /// 纯英文
    /// </summary>
    /// <param name="objString"></param>
    /// <returns></returns>
    public static bool isEnglishString(string objString)
    {
        // True only for one or more ASCII letters; an empty string, digits, spaces or accented
        // letters give false.
        Regex zhengze = new Regex("^[a-zA-Z]+$");
        return zhengze.IsMatch(objString);
    }

    public static void ActiveBoxCollider(GameObject gobj, bool active)
    {
        if (gobj == null)
            return;
        // Affects every Collider type, not only BoxCollider, on the object and its active
        // children.
        var boxColliders = gobj.GetComponentsInChildren<Collider>();
        for (int i = 0; i < boxColliders.Length; i++)
        {
            boxColliders[i].enabled = active;
        }
    }


    #region Read&Write File

    public static string ReadFile(string path)
    {
        string info = FileUtils.getInstance().ReadFile(path);
        // A missing file comes back as null and is passed on without decrypting; otherwise the
        // stored text is decrypted with the path as second argument.
        if (info == null) return null;
        return XXTea.Decrypt(info, path);
    }

    public static void WriteFile(string path, JsonData json)
    {
        // Sets "refresh" to 0 on the caller's JsonData before serializing, so the caller's object
        // is changed too.
        json["refresh"] = 0;
        WriteFile(path, json.ToJson());
    }

    public static void WriteFile(string path, string info)
    {
        // Text is encrypted with the file path as second argument before FileUtils writes it, just
        // as ReadFile passes the path when decrypting.
        info = XXTea.Encrypt(info, path);
        FileUtils.getInstance().WriteFile(path, info);
    }

    #endregion

    //获取网络情况  
    public static void GetNetWorkType()
    {
        // Only logs the current reachability and returns nothing.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("duan wang");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("2G/3G/4G");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Debug.Log("wifi");
        }
    }

    public static Vector3 ToVector3(string Str)
    {
        string[] strLv1 = Str.Split(',');

        // XmlConvert parses independent of culture, so "1,2.5,3" always uses "." for decimals;
        // fewer than three parts throws.
        return new Vector3(XmlConvert.ToSingle(strLv1[0]), XmlConvert.ToSingle(strLv1[1]), XmlConvert.ToSingle(strLv1[2]));
    }

    public static Vector2 ToVector2(string Str)
    {
        string[] strLv1 = Str.Split(',');

        return new Vector2(XmlConvert.ToSingle(strLv1[0]), XmlConvert.ToSingle(strLv1[1]));
    }

    public static Vector2 ToVector2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    public static bool ToBool(string Str)
    {
        // Only the exact text "1" is true; "true", "01" or " 1" are false.
        if (Str.CompareTo("1") == 0)
        {
            return true;
        }

        return false;
    }

    public static float GetDot(Vector3 v1, Vector3 v2)
    {
        // Returns the angle between the vectors in degrees, from 0 to 180; 57.29578 is 180 divided
        // by pi, turning the radians from Acos into degrees.
        return Mathf.Acos(Vector3.Dot(v1.normalized, v2.normalized)) * 57.29578f;
    }

    ///////////////////////////////////////////////////////////////////////////
    //  功能：将屏幕座标（主要是Input中的位置）转换为世界座标（3D物体所在座标）
    //  参数：screenPos 屏幕座标值
    //  返回：转换后的3D世界座标位置值
    public static Vector3 ScreenToWroldPos(Vector2 V2, bool bIsScale = false)
    {
        //U3D自带的屏幕座标位置以左下角(0,0),,顶部(1024,768)为基础  如果项目是分块也就是屏幕座标缩放 需要缩放到实际位置
        float fScaleX = 1;
        float fScaleY = 1;
        // With scaling on, coordinates are multiplied by the screen width over 768 and the screen
        // height over 1024; WorldToScreenPos divides by the same factors.
        if (bIsScale)
        {
            //获取缩放比 (Screen.width/1024)
            fScaleX = Screen.width / 768.0f;
            fScaleY = Screen.height / 1024.0f;
        }

        Vector2 screenPos = new Vector2(fScaleX * V2.x, fScaleY * V2.y);

        Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0));
        RaycastHit info;

        // Only colliders on "TouchLayer" within 1000 units count. When nothing is hit, info keeps
        // its default, so the result is Vector3.zero.
        bool isRay = Physics.Raycast(ray, out info, 1000, LayerMask.GetMask("TouchLayer"));

        return info.point;
    }

    ///////////////////////////////////////////////////////////////////////////
    //  功能：将世界座标（3D物体所在座标）转换为屏幕座标（主要是Input中的位置）
    //  参数：screenPos 世界座标值
    //  返回：转换后的屏幕座标位置值
    public static Vector2 WorldToScreenPos(Vector3 V3, bool bIsScale = false)
    {
        // Uses the main camera; the overload below does the conversion.
        return WorldToScreenPos(V3, Camera.main.GetComponent<Camera>(), bIsScale);
    }
    //  功能：将世界座标（3D物体所在座标）转换为传入UI摄像机所在座标（主要是Input中的位置）
    //  参数：screenPos 世界座标值
    //       UiCamera  UI摄像机对象
    //  返回：转换后的屏幕座标位置值
    public static Vector2 WorldToScreenPos(Vector3 V3, Camera UiCamera, bool bIsScale = false)
    {
        //U3D自带的屏幕座标位置以左下角(0,0),,顶部(1024,768)为基础  如果项目是分块也就是屏幕座标缩放 需要缩放到实际位置
        Vector3 Screen = UiCamera.WorldToScreenPoint(V3);
        // The local Screen hides UnityEngine.Screen, hence the fully qualified names below. The
        // returned Vector3 turns into a Vector2 and drops the depth.
        if (bIsScale)
        {
            //获取缩放比 (Screen.width/1024)
            float fScaleX = 1;
            float fScaleY = 1;
            fScaleX = UnityEngine.Screen.width / 768.0f;
            fScaleY = UnityEngine.Screen.height / 1024.0f;
            Screen = new Vector3(Screen.x / fScaleX, Screen.y / fScaleY, Screen.z);
        }
        return Screen;
    }
    /// <summary>
    /// 获取xml文件
    /// </summary>
    /// <param name="Url"></param>
    /// <returns></returns>
    public static XmlDocument GetXMLDoc(string Url)
    {
        XmlDocument xmldoc = new XmlDocument();
        // Url is a Resources path without extension. A missing asset makes the cast give null and
        // text.text throw.
        TextAsset text = (TextAsset)Resources.Load(Url);
        xmldoc.LoadXml(text.text);
        return xmldoc;
    }
    /// <summary>
    /// 载入Json文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static JsonData GetJsonByPath(string path)
    {
        TextAsset jsonText = (TextAsset)Resources.Load(path);
        // A missing asset throws here in the same way; the text is parsed by LitJson into a
        // JsonData tree.
        return JsonMapper.ToObject(jsonText.text);
    }


    public static float GetScreenScale()
    {
        float scale = 1f;
        var uiRoot = GameObject.FindObjectOfType<UIRoot>();
        if (uiRoot != null)
        {
            // Turns pixels into UI units: with activeHeight 540 and a screen 1080 pixels high, the
            // scale is 0.5. Without a UIRoot it stays 1.
            scale = (float)uiRoot.activeHeight / Screen.height;
        }
        return scale;
    }

    public static void BgFullToScreen(UISprite bg)
    {
        if (bg != null)
        {
            var root = GameObject.FindObjectOfType<UIRoot>();
            var scale = GetScreenScale();

            // reallyH is the screen's height to width ratio and rootHtoW the UIRoot's manual one.
            // A lower screen ratio means the screen is relatively wider than the design.
            var reallyH = (float)Screen.height / (float)Screen.width;
            var rootHtoW = (float)root.manualHeight / (float)root.manualWidth;

            // The local named width holds the screen height in UI units and height the screen
            // width, e.g. a 2160 by 1080 screen at scale 0.5 gives width 540 and height 1080.
            int width = Mathf.CeilToInt(Screen.height * scale);
            int height = Mathf.CeilToInt(Screen.width * scale);

            // A fixed aspect source makes NGUI set the other dimension from the one assigned
            // below, so the background keeps its shape.
            if (bg.keepAspectRatio == UIWidget.AspectRatioSource.Free)
            {
                bg.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            }

            // On a relatively wider screen the background takes the full screen width in UI units;
            // otherwise it takes the full height. Example: 2160 by 1080 against a 1280 by 720 root
            // gives 0.5 < 0.5625, so bg.width becomes 1080.
            if (reallyH < rootHtoW)
            {
                bg.width = height;
            }
            else
            {
                bg.height = width;
            }
        }
    }

    /// <summary>
    /// 获取真实分辨率
    /// </summary>
    /// <returns></returns>
    public static Vector2 RealScreenSize()
    {
        var root = GameObject.FindObjectOfType<UIRoot>();
        if (root == null)
        {
            return Vector2.one;
        }
        var scale = GetScreenScale();

        var reallyH = (float)Screen.height / (float)Screen.width;
        var rootHtoW = (float)root.manualHeight / (float)root.manualWidth;

        int width = Mathf.CeilToInt(Screen.height * scale);
        int height = Mathf.CeilToInt(Screen.width * scale);

        // Returns (screen width, screen height) in UI units, e.g. (1080, 540) for a 2160 by 1080
        // screen at scale 0.5; without a UIRoot it returns Vector2.one.
        return new Vector2(height, width);
    }


    public static void DictionarySort<T>(Dictionary<int, T> dictionary, bool isAcs = true)
    {
        try
        {
            List<int> list = new List<int>();
            // A copy of every pair is made first because the dictionary is cleared before the
            // pairs are added back.
            Dictionary<int, T> There = new Dictionary<int, T>();
            foreach (int obj in dictionary.Keys)
            {
                list.Add(obj);
                There.Add(obj, dictionary[obj]);
            }

            //冒泡排序
            int i, j;
            int flag = 1;
            int n = list.Count;
            int temp;
            int num = isAcs ? 1 : -1;

            // Bubble sort on the keys that stops early once a pass makes no swap. num flips the
            // comparison, so descending order uses the same loop.
            for (i = 1; i < n && flag == 1; i++)
            {
                flag = 0;
                for (j = 0; j < n - i; j++)
                {
                    int a = list[j];
                    int b = list[j + 1];
                    if (num * (a - b) > 0)
                    {
                        flag = 1;
                        temp = list[j];
                        list[j] = list[j + 1];
                        list[j + 1] = temp;
                    }
                }
            }

            // Pairs are added back one at a time in sorted key order, e.g. keys {3, 1, 2}
            // ascending go back as 1, 2, 3. The order seen later relies on the dictionary listing
            // entries in insertion order.
            dictionary.Clear();
            for (int k = 0; k < n; k++)
            {
                foreach (int key in There.Keys)
                {
                    int ss = list[k];
                    if (key.Equals(ss) && !dictionary.ContainsKey(key))
                    {
                        dictionary.Add(key, There[key]);
                    }
                }
            }
        }
        catch
        {
        }
    }
}
