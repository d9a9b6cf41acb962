/*
 * Base class for battle screens that need press-and-hold buttons. Awake runs BeforAwake and then
 * the _GetUI hook. InitButtonEvent attaches a press listener to every child UIButton, including
 * inactive ones. A press calls _TouchDown and adds the button to a held list; Update calls
 * _LongTouch for each held button every frame; a release removes it and calls _TouchUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBattleBase : UIBase
{
    /// <summary>
    /// 按钮被按住 需要持续调用的物体
    /// </summary>
    private List<GameObject> longTouchList = new List<GameObject>();

    public List<UIButton> buttonList = new List<UIButton>();

    protected virtual void Awake()
    {
        BeforAwake();
        _GetUI();
    }

    protected override void InitButtonEvent()
    {
        UIButton[] listBtn = gameObject.GetComponentsInChildren<UIButton>(true);
        if (listBtn.Length <= 0)
        {
            return;
        }
        for (int i = 0; i < listBtn.Length; i++)
        {
            UIEventListener.Get(listBtn[i].gameObject).onPress = ButtonPress;
            buttonList.Add(listBtn[i]);
        }
        longTouchList.Clear();
    }

    private void ButtonPress(GameObject go, bool state)
    {
        if(state)
        {
            _TouchDown(go);
            longTouchList.Add(go);
        }
        else
        {
            RemoveForLongTouch(go);
            _TouchUp(go);
        }
    }

    public virtual void Update()
    {
        for(int i = 0; i<longTouchList.Count; i++)
        {
            _LongTouch(longTouchList[i]);
        }
    }

    public void RemoveForLongTouch(GameObject go)
    {
        if (longTouchList.Contains(go))
        {
            longTouchList.Remove(go);
        }
    }

    /// <summary>
    /// Removes the first held object with this name; if no object matches, the list is left
    /// unchanged.
    /// </summary>
    public void RemoveForLongTouch(string name)
    {
        GameObject go = null;
        foreach(GameObject goo in longTouchList)
        {
            if(goo.name == name)
            {
                go = goo;
                break;
            }
        }
        if(go != null)
        {
            RemoveForLongTouch(go);
        }
    }

    protected virtual void _TouchDown(GameObject go)
    {

    }
    protected virtual void _LongTouch(GameObject go)
    {

    }
    protected virtual void _TouchUp(GameObject go)
    {

    }
    protected virtual void _GetUI()
    {

    }

    /// <summary>
    /// A button matches when the given name contains the button's name, and the last match in
    /// buttonList wins. Example: "BtnFireLeft" matches a button named "BtnFire". Returns null if no
    /// button matches.
    /// </summary>
    public UIButton GetButtonByName(string name)
    {
        UIButton btn = null;
        foreach(UIButton b in buttonList)
        {
            if(name.Contains(b.name))
            {
                btn = b;
            }
        }
        return btn;
    }
}
