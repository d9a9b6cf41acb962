/*
 * Shows a numbered tutorial one step at a time on top of the NGUI interface. BeginGuide reads the
 * step's row from the Guide table, finds its target under the scene's Anchor, lifts the target
 * with a high-depth UIPanel, parents a mask prefab with finger, text and model under it, and hooks
 * a click or press. NextGuide and the press path mark the step done and then either begin the next
 * id or call EndGuide. OldTarget, OldMask and the saved panel values carry over between steps, so
 * each step first gives back the previous target, while IsGuiding allows only one step on screen.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuideManager
{
    private class GuideData
    {
        public bool isCanClick;
        public bool isWait;
        public string path;
        public int modelRotate;
        public Vector2 modelPos;
        public Vector2 textPos;
        public Vector2 fingerPos;
        public int textWidth;
        public string msc;
    }
    private static GuideManager _instance;
    private Transform Father;
    private GameObject GuideMask;
    private GameObject OldTarget;
    private GameObject OldMask;
    private int GuideId;
    private GuideData OnGuideData;
    public bool IsGuiding = false;
    /// <summary>
    /// -1 means the guide added the target's UIPanel itself, so RomovePanel removes it; any other
    /// value is the target's own depth, restored later.
    /// </summary>
    private int OldPanelDepth = -1;
    private int OldPanelSortOrder = -1;
    private GuideManager()
    {
        Init();
    }
    /// <summary>
    /// The Anchor lookup in Init runs on the first GetInstance call, so a scene object named Anchor
    /// must exist by then.
    /// </summary>
    public static GuideManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideManager();
        }
        return _instance;
    }
    private void Init()
    {
        Father = GameObject.Find("Anchor").transform;
        GuideMask = Resources.Load("Prefabs/UI/guideMask") as GameObject;
    }
    /// <summary>
    /// 开启引导指定id的步骤
    /// </summary>
    /// <param name="id"></param>
    /// <returns>为false效果未生效</returns>
    public bool BeginGuide(int id)
    {
        GameLog.Log("beginGuide");
        // Steps up to 25 need GameData.IsGuide; ids above 25 skip this check.
        if (!GameData.GetInstance().IsGuide && id <= 25)
        {
            GameLog.Log("引导未开启");
            return false;
        }


        // Completed steps are refused. An id seen for the first time is recorded as not done, even
        // when the IsGuiding check below then refuses it.
        if (GameData.GetInstance().GuideDatas.ContainsKey(id))
        {
            if (GameData.GetInstance().GuideDatas[id])
            {
                Debug.Log(id);
                Debug.Log("引导已完成");
                return false;
            }
            else
            {
                Debug.Log("引导未完成");
            }
        }
        else
        {
            GameData.GetInstance().GuideDatas.Add(id, false);
        }
        if (IsGuiding)
        {
            GameLog.Log("正在引导");
            return false;
        }
        GuideId = id;
        Debug.Log("beginGuide" + GuideId);

        // The step is marked done before its target is found, so a step whose path fails is still
        // recorded as done and refused by later calls.
        GameData.GetInstance().GuideDatas[id] = true;


        if (GameTools.IsBattle)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().ResetVelocity();
        }
        IsGuiding = true;


        SetGuideData();


        GameObject target = null;

        try
        {
            // A bad table path throws inside FindChild, caught here; IsGuiding is cleared so later
            // steps can still begin.
            target = Father.FindChild(OnGuideData.path).gameObject;
        }
        catch
        {
            Debug.Log("路径错误 :" + OnGuideData.path);
            IsGuiding = false;
            return false;
        }

        // AddPanel runs first, so the previous target is restored before this one is lifted; the
        // setters after AddGuideMask each create the mask if it is absent, so they don't depend on
        // one another.
        AddPanel(target);
        AddGuideMask(target);
        SetFingerPos(target);
        SetGuideText(OnGuideData.msc, OnGuideData.textPos, OnGuideData.textWidth);
        SetModelPos(OnGuideData.modelPos, OnGuideData.modelRotate);
        AddGuideClick(target);

        Refresh(target);

        return true;
    }
    public void SetPreGuideIsOver(int id)
    {
        // Marks ids 0 to id-1 as done: id 3 marks 0, 1 and 2, and zero or less changes nothing.
        for (int i = 0; i < id; i++)
        {
            if (GameData.GetInstance().GuideDatas.ContainsKey(i))
            {
                GameData.GetInstance().GuideDatas[i] = true;
            }
            else
            {
                GameData.GetInstance().GuideDatas.Add(i, true);
            }
        }
    }
    private void Refresh(GameObject target)
    {
        // Deactivating and reactivating runs OnDisable and OnEnable on the target's components
        // after the new panel and mask are attached.
        target.SetActive(false);
        target.SetActive(true);
    }

    /// <summary>
    /// 获取引导信息
    /// </summary>
    private void SetGuideData()
    {
        OnGuideData = new GuideData();
        Dictionary<string, string> DicRow = LocalData.GetTableLine("Guide", GuideId.ToString());
        OnGuideData.path = DicRow["Path"];
        // Only the text "1" gives true; any other cell, including "true", gives false.
        OnGuideData.isCanClick = DicRow["IsClick"] == "1" ? true : false;
        OnGuideData.isWait = DicRow["IsWait"] == "1" ? true : false;
        OnGuideData.modelRotate = int.Parse(DicRow["Rotate"]);
        OnGuideData.modelPos = GetPos(DicRow["ModelPos"]);
        OnGuideData.textPos = GetPos(DicRow["TextPos"]);
        OnGuideData.textWidth = int.Parse(DicRow["Wide"]);
        OnGuideData.msc = DicRow["Msc"];
        OnGuideData.fingerPos = GetPos(DicRow["FingerPos"]);
    }
    private Vector2 GetPos(string posString)
    {
        // "120;-40" gives (120, -40); both parts must be whole numbers, so "1.5" makes int.Parse
        // throw.
        string[] array = posString.Split(';');
        return new Vector2(int.Parse(array[0]), int.Parse(array[1]));
    }

    private void AddPanel(GameObject target)
    {
        RomovePanel();
        AddNewPanel(target);
    }

    private void RomovePanel()
    {
        // With the sentinel, the UIPanel was added by the guide and is removed at once; otherwise
        // the target's own depth and sorting order are put back and the sentinel is reset.
        if (OldPanelDepth == -1)
        {
            if (OldTarget)
            {
                GameObject.DestroyImmediate(OldTarget.GetComponent<UIPanel>());
            }
        }
        else
        {
            if (OldTarget)
            {
                UIPanel oldPanel = OldTarget.GetComponent<UIPanel>();
                oldPanel.depth = OldPanelDepth;
                oldPanel.sortingOrder = OldPanelSortOrder;
                OldPanelDepth = -1;
                OldPanelSortOrder = -1;
            }


        }
        if (OldTarget)
        {
            OldTarget.transform.localPosition = OldTarget.transform.localPosition + new Vector3(0, 0, 1000);
        }
    }
    private void AddNewPanel(GameObject target)
    {

        OldTarget = target;
        OldTarget.transform.localPosition = OldTarget.transform.localPosition - new Vector3(0, 0, 1000);
        UIPanel panel = target.GetComponent<UIPanel>();

        // An existing panel's settings are saved for RomovePanel; a target without a panel gets a
        // new one and the -1 sentinel. Depth 1100 and order 100 are applied in both cases.
        if (panel)
        {
            OldPanelDepth = panel.depth;
            OldPanelSortOrder = panel.sortingOrder;
        }
        else
        {
            OldPanelDepth = -1;
            OldPanelSortOrder = -1;
            panel = target.AddComponent<UIPanel>();
        }

        panel.depth = 1100;
        panel.sortingOrder = 100;
    }

    private void AddGuideMask(GameObject target)
    {

        // One mask instance is reused across steps and only moved under each new target; EndGuide
        // destroys it, and the next step then instantiates a new one.
        if (!OldMask)
        {

            OldMask = GameObject.Instantiate(GuideMask);
        }

        OldMask.transform.parent = target.transform;
        OldMask.transform.localScale = Vector3.one;
        OldMask.transform.localPosition = new Vector3(0, 0, 20);
    }
    private void SetFingerPos(GameObject target)
    {
        if (!OldMask)
        {
            OldMask = GameObject.Instantiate(GuideMask);
        }

        Transform finger = OldMask.transform.FindChild("finger");

        finger.localPosition = new Vector3(OnGuideData.fingerPos.x, OnGuideData.fingerPos.y, -1000);
    }
    private void SetGuideText(string text, Vector2 pos, int width)
    {
        if (!OldMask)
        {
            OldMask = GameObject.Instantiate(GuideMask);
        }

        UILabel guideText = OldMask.transform.FindChild("guideText").GetComponent<UILabel>();
        guideText.text = string.Empty;
        // The background sprite, child 0 of the label, is sized 50 wider and 25 taller than the
        // label, with the height read while the label is empty.
        guideText.width = width;

        guideText.transform.localPosition = pos;

        guideText.transform.GetChild(0).GetComponent<UISprite>().width = guideText.width + 50;

        guideText.transform.GetChild(0).GetComponent<UISprite>().height = guideText.height + 25;
        // The text is typed out one frame later through the TypewriterEffect, and the label may be
        // destroyed by then, so it is checked first. A "*" in the table text shows as ",", so
        // "Tap*go" appears as "Tap,go".
        AssetTool.Instance.WaitFrame(() =>
        {
            if (guideText)
            {
                TypewriterEffect Effect = guideText.gameObject.GetComponent<TypewriterEffect>();


                Effect.ResetToBeginning(text.Replace("*", ","));
            }

        });
    }
    private void SetModelPos(Vector2 pos, int rotate)
    {
        if (!OldMask)
        {
            OldMask = GameObject.Instantiate(GuideMask);
        }

        Transform model = OldMask.transform.FindChild("model");

        model.localPosition = pos;
        model.localRotation = Quaternion.Euler(0, rotate, 0);
    }
    private void AddGuideClick(GameObject target)
    {

        GameLog.Log("GuideId: " + GuideId);
        // Steps 1 and 2 advance on a press of the first child and return early, so isCanClick is
        // ignored for them.
        if (GuideId == 1 || GuideId == 2)
        {
            UIEventListener.Get(target.transform.GetChild(0).gameObject).onPress += NextPressGuide;
            return;
        }
        if (GuideId == 15)
        {

            // Step 15 turns off clipping on the target's grandparent panel and hides the parent's
            // children from index 3 on.
            OldTarget.transform.parent.parent.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.None;
            SetChildActive(false);
        }

        if (OnGuideData.isCanClick)
        {
            if (GuideId == 9 || GuideId == 11 || GuideId == 15 || GuideId == 16 || GuideId == 24 || GuideId == 27 || GuideId == 28)
            {

                // NextGuide is assigned first and the earlier handlers are appended after it, so
                // the step advances before the button's own click runs. The listed ids hook the
                // target itself; all others hook its first child.
                CacheClickEvent = UIEventListener.Get(target).onClick;
                UIEventListener.Get(target).onClick = NextGuide;
                UIEventListener.Get(target).onClick += CacheClickEvent;
            }
            else
            {

                CacheClickEvent = UIEventListener.Get(target.transform.GetChild(0).gameObject).onClick;
                UIEventListener.Get(target.transform.GetChild(0).gameObject).onClick = NextGuide;
                UIEventListener.Get(target.transform.GetChild(0).gameObject).onClick += CacheClickEvent;
            }


        }
        else
        {
            // When the target can't be clicked, a click on the mask advances the step instead.
            UIEventListener.Get(OldMask).onClick = NextGuide;
        }

    }

    private VoidDelegateGameObject CacheClickEvent;

    private void SetChildActive(bool isActive)
    {
        Transform childFather = OldTarget.transform.parent;
        int childCount = childFather.childCount;
        // The parent's first three children are left alone; only index 3 and later change.
        for (int i = 3; i < childCount; i++)
        {
            childFather.GetChild(i).gameObject.SetActive(isActive);
        }
    }
    private bool pressOver = false;
    private void NextPressGuide(GameObject button, bool isPress)
    {
        // A press starts a 1 second timer and a release ends it at once; pressOver keeps the two
        // from both advancing the step, and a timer left from an earlier step does nothing.
        pressOver = false;
        // Movement is unlocked on both press and release; NextPressFun locks it again when the
        // step ends.
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
        if (isPress)
        {
            int pressGuideId = GuideId;
            AssetTool.Instance.Wait(1, () =>
            {
                if (pressGuideId == GuideId)
                {
                    EndPress();
                }
            });

        }
        else
        {
            EndPress();
        }




    }
    private void NextPressFun()
    {
        pressOver = true;
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetLockMove();
        if (GuideId == 1 || GuideId == 2)
        {
            UIEventListener.Get(OldTarget.transform.GetChild(0).gameObject).onPress -= NextPressGuide;
            UIEventListener.Get(OldMask).onClick = null;
        }
        IsGuiding = false;

        // Unlike NextGuide, nothing is written to GuideDatas here, because BeginGuide already
        // marked the step; the next id begins at once, with no isWait check.
        GuideId++;

        BeginGuide(GuideId);
    }
    private void EndPress()
    {
        if (pressOver)
        {
            return;
        }
        NextPressFun();
    }
    private void NextGuide(GameObject button)
    {
        GameLog.Log("nextGuide");
        if (GameTools.IsBattle)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
        }
        if (OldTarget)
        {
            // NextGuide is removed from the first child and from targets wired directly in
            // AddGuideClick.
            UIEventListener.Get(OldTarget.transform.GetChild(0).gameObject).onClick -= NextGuide;
            UIEventListener.Get(OldTarget).onClick -= NextGuide;
            UIEventListener.Get(OldMask).onClick = null;
        }
        IsGuiding = false;
        Debug.Log(GuideId);
        GameData.GetInstance().GuideDatas[GuideId] = true;

        // Step 25 finishes the tutorial: IsGuide is turned off, which makes BeginGuide refuse
        // every id up to 25, and no next step is started.
        if (GuideId == 25)
        {
            GameData.GetInstance().IsGuide = false;
            if (GameData.GetInstance().SuperChangeNum > 0 && CInstance<BattleFieldManager>.GetInstance().PlayerCar)
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().ResetVelocity();
            }
            EndGuide();
            return;
        }
        GuideId++;
        // A waiting step ends the display with GuideId already on the next id, which is left for a
        // later BeginGuide call.
        if (OnGuideData.isWait)
        {
            EndGuide();
            return;
        }
        BeginGuide(GuideId);
    }
    private void EndGuide()
    {
        GameLog.Log("EndGuid");
        RomovePanel();
        // The target is given back now, so the next step's AddPanel must not restore it again.
        OldTarget = null;

        // At this point the mask is still a child of the restored target and is destroyed together
        // with its finger, text and model.
        GameObject.Destroy(OldMask);
    }

}
