/*
 * Runs a queued loader over Unity Resources, timed callbacks, effect spawning and per-frame tweens
 * of position, slider value and scale, all as coroutines on one object reached through the static
 * Instance. Loading takes three steps: Load queues a path and a callback keyed by the asset's
 * name, BeginLoad resets progress and starts DownLoadRes unless a load is running, and DownLoadRes
 * loads one path at a time, calling itself again from each completion. When the queue is empty,
 * OnFinish hands each asset to its callback, one per frame, then sets Sum to 100 and
 * GameTools.IsLoadView to false.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetTool : BaseMonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed.
    /// </summary>
    public static AssetTool Instance;
    /// <summary>
    /// True from the first DownLoadRes step until the queue is empty; BeginLoad reads it to avoid a
    /// second chain and to keep AssetDatas.
    /// </summary>
    public bool IsLoading;
    /// <summary>
    /// Loaded assets keyed by the name GameTools.GetLastPathName gives for their path; DownLoadRes
    /// skips any path whose name is already here.
    /// </summary>
    public Dictionary<string, UnityEngine.Object> AssetDatas = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Paths waiting to load, taken from the front; paths queued while a chain runs are picked up
    /// by that chain.
    /// </summary>
    private List<string> NeedDownLoadFiles = new List<string>();
    public Dictionary<string, GameTools.Finish<UnityEngine.Object>> Finishs = new Dictionary<string, GameTools.Finish<UnityEngine.Object>>();
    /// <summary>
    /// Asset names in Load order, duplicates included, so OnFinish calls a shared name's callback
    /// once per Load call.
    /// </summary>
    private List<string> FinishKeys = new List<string>();
    private Transform EffectTran;
    /// <summary>
    /// Progress step added to Sum per load step and per callback; BeginLoad sets it from the queue
    /// length.
    /// </summary>
    public int Index = 1;
    public int Sum;
    private ResourceRequest Go;
    private string EffectTargetPath = "Effect/";

    private void Awake()
    {
        Instance = this;
        // GetChild(0) throws if this object has no child.
        EffectTran = base.transform.GetChild(0);
    }

    private void Start()
    {
        NativeDataOfBattle.GetInstance();
    }

    public void Wait(float time, GameTools.Finish finish)
    {
        base.StartCoroutine(WaitFun(time, finish));
    }

    /// <summary>
    /// Calls each delegate in list order, each one time real seconds after the previous; with three
    /// delegates and time 0.5 they run at 0.5, 1.0 and 1.5 seconds. An empty list does nothing.
    /// </summary>
    public void LoopFun(List<GameTools.Finish> Funcs, float time)
    {
        WaitRes(time, Funcs, 0);
    }

    private void WaitRes(float time, List<GameTools.Finish> finishs, int index = 0)
    {
        if (index != finishs.Count)
        {
            base.StartCoroutine(WaitResIE(time, finishs, index));
        }
    }

    private IEnumerator WaitResIE(float time, List<GameTools.Finish> finishs, int index)
    {
        // Realtime waits ignore Time.timeScale, so these timers still run with a time scale of 0.
        yield return new WaitForSecondsRealtime(time);
        // The index is advanced before recursing, and WaitRes stops once it equals the list count.
        finishs[index++]();
        WaitRes(time, finishs, index);
    }

    private IEnumerator WaitFun(float time, GameTools.Finish finish)
    {
        yield return new WaitForSecondsRealtime(time);
        finish();
    }

    public void WaitFrame(GameTools.Finish finish)
    {
        base.StartCoroutine(WaitFrameFun(finish));
    }

    private IEnumerator WaitFrameFun(GameTools.Finish finish)
    {
        // Waits until rendering of the current frame has finished.
        yield return new WaitForEndOfFrame();
        finish();
    }

    public void Load(string path, GameTools.Finish<UnityEngine.Object> finish)
    {
        // Each call queues the path, even a repeated one; DownLoadRes skips the repeat once its
        // name is loaded.
        NeedDownLoadFiles.Add(path);
        string assetName = GameTools.GetLastPathName(path);
        FinishKeys.Add(assetName);
        // A later callback for an already registered name is dropped, not swapped in.
        if (!Finishs.ContainsKey(assetName))
        {
            Finishs.Add(assetName, finish);
        }
    }

    /// <summary>
    /// Started by DownLoadRes once the queue is empty; it yields a frame after each callback,
    /// spreading the callbacks over frames.
    /// </summary>
    private IEnumerator OnFinish()
    {
        foreach (string key in FinishKeys)
        {
            Sum += Index;
            Finishs[key](AssetDatas[key]);
            yield return null;
        }
        Sum = 100;
        GameTools.IsLoadView = false;
        // Clearing here lets the next batch register fresh callbacks for the same names.
        Finishs.Clear();
        FinishKeys.Clear();
    }

    public void BeginLoad()
    {
        // Progress starts at 6 for every batch.
        Sum = 6;
        // A load in progress still needs the assets it has loaded, so they are kept for its finish.
        if (!IsLoading)
        {
            AssetDatas.Clear();
        }
        // An empty queue leaves IsLoadView untouched and starts nothing.
        if (NeedDownLoadFiles.Count == 0)
        {
            return;
        }
        GameTools.IsLoadView = true;
        // Integer division: 5 paths give 9, and more than 47 paths give 0, so Sum then stays at 6
        // until OnFinish sets 100.
        Index = 47 / NeedDownLoadFiles.Count;
        // A running chain reads the queue on each step, so newly queued paths join it without
        // another DownLoadRes call.
        if (IsLoading)
        {
            return;
        }
        DownLoadRes();
    }

    public void LoadAsync(string path, GameTools.Finish<UnityEngine.Object> finish)
    {
        base.StartCoroutine(LoadIE(path, finish));
    }

    private IEnumerator LoadIE(string path, GameTools.Finish<UnityEngine.Object> finish)
    {
        ResourceRequest request = Resources.LoadAsync(path);
        yield return request;
        // request.asset is null when no asset exists at path in a Resources folder, and the
        // callback still runs with null.
        finish(request.asset);
    }

    private IEnumerator LoadUpDate(ResourceRequest go, GameTools.Finish<UnityEngine.Object> finish)
    {
        while (true)
        {
            yield return go;
        }
    }

    public void DownLoadRes()
    {
        // Runs once per queued path plus once for the empty queue; with Index 9 and five paths
        // this adds 54.
        Sum += Index;
        IsLoading = true;
        if (NeedDownLoadFiles.Count == 0)
        {
            // StartCoroutine runs OnFinish up to its first yield at once, so the first callback
            // runs while IsLoading is still true and the rest run on later frames after it is
            // false.
            base.StartCoroutine(OnFinish());
            IsLoading = false;
            return;
        }
        string path = NeedDownLoadFiles[0];
        NeedDownLoadFiles.RemoveAt(0);
        string assetName = GameTools.GetLastPathName(path);
        // Already loaded in this batch, or kept from a running one: move on without loading again.
        if (AssetDatas.ContainsKey(assetName))
        {
            DownLoadRes();
            return;
        }
        // The chain continues only from this completion callback, so assets load strictly one
        // after another.
        base.StartCoroutine(LoadIE(path, delegate (UnityEngine.Object go)
        {
            AssetDatas.Add(assetName, go);
            DownLoadRes();
        }));
    }

    public static UnityEngine.Object LoadByPath(string path)
    {
        return Resources.Load(path);
    }

    public void PlayEffect(string name, Transform target, float time)
    {
        PlayEffect(name, target, time, Vector3.zero);
    }

    public void PlayEffect(string name, Transform target, float time, Vector3 pos)
    {
        // Loads Effect/ plus name, places the copy at pos in target's local space with unit scale,
        // and destroys it after time seconds.
        GameObject eftObj = LoadEffect(name);
        eftObj.transform.parent = target;
        eftObj.transform.localPosition = pos;
        eftObj.transform.localScale = Vector3.one;
        // WaitForSeconds uses scaled time, unlike the realtime waits above, so a time scale of 0
        // keeps the effect alive.
        StartCoroutine(DestroyByTime(eftObj, time));
    }

    public GameObject LoadEffect(string name)
    {
        // A name with no GameObject under that path gives null here.
        GameObject go = LoadByPath(EffectTargetPath + name) as GameObject;
        return Instantiate(go);
    }

    private IEnumerator DestroyByTime(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(go);
    }

    /// <summary>
    /// Moves target to endPos, then back to its local position at the call, then calls finish; both
    /// legs go through MoveToward, so a later move of the same kind cancels this round trip.
    /// </summary>
    public void MoveAroundOnce(Transform target, Vector3 endPos, float speed = 10, GameTools.Finish finish = null)
    {
        Vector3 oldPos = target.transform.localPosition;
        MoveToward(target, endPos, speed, new GameTools.Finish(delegate
        {
            MoveToward(target, oldPos, speed, finish);
        }));
    }

    /// <summary>
    /// speed is multiplied by 100 into local units per second, so speed 10 moves 1000 units a
    /// second. Moves along two or three axes use the distance-based coroutine, all others the
    /// axis-crossing one.
    /// </summary>
    public void MoveToward(Transform target, Vector3 endPos, float speed = 10, GameTools.Finish finish = null)
    {
        var direction = GetDirection(target.localPosition, endPos);
        if (direction == -2)
        {
            BaseMoveData data = new BaseMoveData(target, endPos, speed * 100, finish);
            // Stopping by name cancels any move of the same kind this component started by name,
            // on any target, and its finish never runs; only one free move and one single-axis
            // move run at a time.
            StopCoroutine("MoveToward");
            StartCoroutine("MoveToward", data);
        }
        else
        {
            MoveOneDirection data = new MoveOneDirection(target, endPos, speed * 100, direction, finish);
            StopCoroutine("MoveOneDirection");
            StartCoroutine("MoveOneDirection", data);
        }
    }

    /// <summary>
    /// Ends once the target reaches or passes endPos along the move's axis, then snaps to endPos
    /// and calls finish. For direction -1 the first pass ends it, and StartCoroutine runs that pass
    /// at once, so finish is called before MoveToward returns.
    /// </summary>
    private IEnumerator MoveOneDirection(object data)
    {
        var moveData = (MoveOneDirection)data;
        while (true)
        {
            float s = moveData.speed * Time.deltaTime;
            moveData.target.localPosition = Vector3.MoveTowards(moveData.target.localPosition, moveData.endPos, s);
            //检测移动方向
            var state = GetMoveOverState(moveData);
            if (state)
            {
                moveData.target.localPosition = moveData.endPos;
                if (moveData.finish != null)
                    moveData.finish();
                break;
            }
            yield return null;
        }
    }

    private IEnumerator MoveToward(object data)
    {
        var moveData = (BaseMoveData)data;
        while (true)
        {
            float s = moveData.speed * Time.deltaTime;
            moveData.target.localPosition = Vector3.MoveTowards(moveData.target.localPosition, moveData.endPos, s);
            // After this frame's step, any remaining distance up to s + 1 snaps; at 1000 units a
            // second and 0.016 s per frame, s is 16, so 17 units or less ends the move.
            if (Mathf.Abs(Vector3.Distance(moveData.target.localPosition, moveData.endPos)) <= s + 1)
            {
                moveData.target.localPosition = moveData.endPos;
                if (moveData.finish != null)
                    moveData.finish();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Returns -2 when two or three axes differ, -1 when none differ, otherwise the axis and sign:
    /// 0 or 1 for x falling or rising, 2 or 3 for y, 4 or 5 for z. From (0,0,0), (0,5,0) gives 3
    /// and (5,5,0) gives -2. Comparisons are exact, so any tiny difference counts as a differing
    /// axis.
    /// </summary>
    private int GetDirection(Vector3 startPos, Vector3 endPos)
    {
        int dir = 0;
        if (startPos.x != endPos.x)
            dir++;
        if (startPos.y != endPos.y)
            dir++;
        if (startPos.z != endPos.z)
            dir++;
        if (dir > 1)
            return -2;//不进行判断，直接MoveToward
        if (startPos.x != endPos.x)
        {
            if (startPos.x > endPos.x)
                return 0;//x轴，由大流向小
            return 1;//x轴，由小流向大
        }

        if (startPos.y != endPos.y)
        {
            if (startPos.y > endPos.y)
                return 2;//y轴，由大流向小
            return 3;//y轴，由小流向大
        }

        if (startPos.z != endPos.z)
        {
            if (startPos.z > endPos.z)
                return 4;//z轴，由大流向小
            return 5;//z轴，由小流向大
        }
        return -1;
    }

    /// <summary>
    /// True once the target has reached or passed endPos on the axis the direction names; -1 and
    /// unknown values count as done.
    /// </summary>
    private bool GetMoveOverState(MoveOneDirection data)
    {
        switch (data.direction)
        {
            case -1:
                return true;
            case 0://x轴，由大流向小
                if (data.target.localPosition.x <= data.endPos.x)
                    return true;
                return false;
            case 1://x轴，由小流向大
                if (data.target.localPosition.x >= data.endPos.x)
                    return true;
                return false;
            case 2://y轴，由大流向小
                if (data.target.localPosition.y <= data.endPos.y)
                    return true;
                return false;
            case 3://y轴，由小流向大
                if (data.target.localPosition.y >= data.endPos.y)
                    return true;
                return false;
            case 4://z轴，由大流向小
                if (data.target.localPosition.z <= data.endPos.z)
                    return true;
                return false;
            case 5://z轴，由小流向大
                if (data.target.localPosition.z >= data.endPos.z)
                    return true;
                return false;
            default:
                return true;
        }
    }

    private bool ChangePos(int direction)
    {
        return false;
    }



    #region UISlider
    /// <summary>
    /// Ten frame steps of a tenth of the change, then the eleventh step is replaced by setting
    /// targetValue exactly; for 0.2 to 0.7 each step is 0.05. Calls on one slider are not stopped,
    /// so overlapping calls add their steps together.
    /// </summary>
    public void ChangeSlider(UISlider mySlider, float targetValue)
    {
        var oldValue = mySlider.value;
        StartCoroutine(ChangeSlider(mySlider, oldValue, targetValue));
    }

    private IEnumerator ChangeSlider(UISlider mySlider, float oldValue, float targetValue)
    {
        float change = targetValue - oldValue;
        float changeStep = change / 10;
        float sum = 0;
        while (true)
        {
            sum++;
            mySlider.value += changeStep;
            if (sum > 10)
            {
                mySlider.value = targetValue;
                break;
            }
            yield return null;
        }
    }
    #endregion

    #region UI细节
    /// <summary>
    /// 当前物体由小变大，达到指定倍数后由大变小
    /// </summary>
    public void ChangeBigToNormal(Transform target, int speed, float scan)
    {
        StartCoroutine(ChangeBigToNormalIE(target, speed, scan));
    }

    /// <summary>
    /// Grows all axes by speed times deltaTime per frame until x exceeds scan, then shrinks at that
    /// rate until x is at most 1 and sets (1,1,1). It ends at scale 1 whatever the start scale, and
    /// a speed of 0 never leaves the first loop.
    /// </summary>
    private IEnumerator ChangeBigToNormalIE(Transform target,int speed, float scan)
    {
        while (true)
        {
            float s = speed * Time.deltaTime;
            target.localScale += new Vector3(s, s, s);
            if (target.localScale.x > scan)
            {
                break;
            }
            yield return null;
        }
        while (true)
        {
            float s = speed * Time.deltaTime;
            target.localScale -= new Vector3(s, s, s);
            if (target.localScale.x <= 1)
            {
                target.localScale = new Vector3(1, 1, 1);
                break;
            }
            yield return null;
        }
    }
    #endregion

    private void OnDestroy()
    {
        // Clearing Instance leaves callers with null rather than a destroyed object.
        Instance = null;
    }
}

public class YieldInstruction
{
    public YieldInstruction()
    {

    }

    /// <summary>
    /// Returns true on every call.
    /// </summary>
    public virtual bool IsDone()
    {
        return true;
    }
}
