// A plain stand-in for NGUI's buttons, toggles (with the tab pages they show), sliders and inputs as
// this game uses them (a modified NGUI). They hold their values and react to the OnPress and OnClick
// messages that a tap sends; no colour tween, sprite swap, keyboard or thumb drawing is done.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds a button's colour and its press state.</summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Pressed,
        Disabled,
    }

    /// <summary>The colour of the normal state; held only.</summary>
    public Color defaultColor = Color.white;

    [System.NonSerialized]
    private State mState = State.Normal;

    /// <summary>Pressed between OnPress(true) and OnPress(false).</summary>
    public State state
    {
        get { return mState; }
        set { mState = value; }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            mState = isPressed ? State.Pressed : State.Normal;
        }
    }
}

/// <summary>A button: runs its onClick list on OnClick while it is enabled.</summary>
public class UIButton : UIButtonColor
{
    [System.NonSerialized]
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Whether the button takes taps: the component is enabled and its collider, if any, too.
    /// Setting it switches the collider (or, without one, the component) and the state.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value)
            {
                return;
            }
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                state = value ? State.Normal : State.Disabled;
            }
            else
            {
                enabled = value;
            }
        }
    }

    protected override void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            base.OnPress(isPressed);
        }
    }

    private void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// An on/off toggle. Toggles sharing a non-zero group act as radio buttons: turning one on turns
/// the others of the group off, and a tap only turns a grouped toggle on.
/// </summary>
public class UIToggle : MonoBehaviour
{
    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    /// <summary>The enabled toggles, the ones a group change reaches.</summary>
    private static List<UIToggle> list = new List<UIToggle>();

    /// <summary>0 for a lone toggle; toggles with the same other number form a group.</summary>
    public int group;

    [System.NonSerialized]
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private bool mIsActive;

    /// <summary>Whether the toggle is on. A grouped toggle cannot be turned off this way.</summary>
    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (group == 0 || value)
            {
                Set(value);
            }
        }
    }

    /// <summary>The toggle of the group that is on, or null.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.Count; i++)
        {
            UIToggle toggle = list[i];
            if (toggle != null && toggle.group == group && toggle.mIsActive)
            {
                return toggle;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the state; on a change, turns the rest of the group off when turning on, then runs
    /// onChange with current set to this toggle.
    /// </summary>
    public void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            UIToggle[] others = list.ToArray();
            for (int i = 0; i < others.Length; i++)
            {
                UIToggle other = others[i];
                if (other != this && other != null && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mIsActive = state;
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void OnClick()
    {
        if (enabled)
        {
            value = !mIsActive;
        }
    }
}

/// <summary>
/// Beside a toggle: shows the activate objects while the toggle is on and hides them while it is
/// off (a tab's pages).
/// </summary>
public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate;

    private void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        bool val = UIToggle.current.value;
        if (enabled)
        {
            for (int i = 0; activate != null && i < activate.Count; i++)
            {
                NGUITools.SetActive(activate[i], val);
            }
        }
    }
}

/// <summary>A bar with a value from 0 to 1.</summary>
public class UIProgressBar : MonoBehaviour
{
    [System.NonSerialized]
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float mValue = 1f;

    /// <summary>From 0 to 1; a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (mValue != clamped)
            {
                mValue = clamped;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

/// <summary>A progress bar the player can drag.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>A text field; value is the text typed into it.</summary>
public class UIInput : MonoBehaviour
{
    public string value = "";
}
