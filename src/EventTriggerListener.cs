/*
 * Turns the OnClick, OnPress, OnDrag and similar messages sent to its object into delegate fields
 * that callers assign. Get attaches the component, adding a BoxCollider sized to the object's
 * UIWidget when none exists, and AddChildListen does this for each direct child. Presses also
 * drive feedback: a BaseClickStyle on the object is pressed and released, and each release plays a
 * click sound before onPress runs.
 */
using UnityEngine;
//事件监听器
public class EventTriggerListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public delegate void FloatDelegate(GameObject go, float delta);

    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

    public delegate void StringDelegate(GameObject go, string text);

    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// Not read in this class; callers can attach any value here.
    /// </summary>
    public object parameter;

    /// <summary>
    /// Each field holds the assigned handler; a null field means that message is ignored.
    /// </summary>
    public VoidDelegate onSubmit;//确认

    public VoidDelegate onClick;//单击

    public VoidDelegate onDoubleClick;//双击

    public BoolDelegate onHover;//选定

    public BoolDelegate onPress;//按下

    public BoolDelegate onSelect;//选中

    public FloatDelegate onScroll;//滚动

    public VectorDelegate onDrag;//拖拽

    public ObjectDelegate onDrop;//挪动

    public StringDelegate onInput;

    public KeyCodeDelegate onKey;

    private void OnSubmit()
    {
        if (onSubmit != null)
            onSubmit(gameObject);
    }

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    private void OnDoubleClick()
    {
        if (onDoubleClick != null)
            onDoubleClick(gameObject);
    }

    private void OnHover(bool isOver)
    {
        if (onHover != null)
            onHover(gameObject, isOver);
    }

    /// <summary>
    /// The feedback components are looked up on every press and release, so adding or removing them
    /// takes effect at once. Every release plays a sound: the object's UIClickMusic if present,
    /// otherwise GameMusic's default click.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        var clickStyle = this.gameObject.GetComponent<BaseClickStyle>();
        var clickMusic = this.gameObject.GetComponent<UIClickMusic>();
        if (isPressed)
        {
            if (clickStyle != null)
            {
                clickStyle.PressOn();
            }
        }
        else
        {
            if (clickStyle != null)
            {
                clickStyle.PressOff();
            }
            if (clickMusic != null)
            {
                clickMusic.PlayMusic();
            }
            else
            {
                GameMusic.Instance.PlayDefultClick();
            }
        }
        // The delegate runs after the feedback and sound, on both press and release.
        if (this.onPress != null)
        {
            this.onPress(this.gameObject, isPressed);
        }
    }

    private void OnSelect(bool selected)
    {
        if (this.onSelect != null)
        {
            this.onSelect(this.gameObject, selected);
        }
    }

    private void OnScroll(float delta)
    {
        if (this.onScroll != null)
        {
            this.onScroll(this.gameObject, delta);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (this.onDrag != null)
        {
            this.onDrag(this.gameObject, delta);
        }
    }

    private void OnDrop(GameObject go)
    {
        if (this.onDrop != null)
        {
            this.onDrop(this.gameObject, go);
        }
    }

    private void OnInput(string text)
    {
        if (this.onInput != null)
        {
            this.onInput(this.gameObject, text);
        }
    }

    private void OnKey(KeyCode key)
    {
        if (this.onKey != null)
        {
            this.onKey(this.gameObject, key);
        }
    }

    /// <summary>
    /// Repeated calls reuse the existing collider and listener, so assigning a delegate again
    /// replaces the earlier handler.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        var boxCollider = go.GetComponent<BoxCollider>();//确保每一个带有这个事件的物体带有碰撞体
        if (boxCollider == null)
        {
            
            boxCollider = go.AddComponent<BoxCollider>();
            // Only reached when no BoxCollider exists; the object then needs a UIWidget, whose
            // localSize becomes the collider size.
            boxCollider.size = go.GetComponent<UIWidget>().localSize;
        }
        var listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    /// <summary>
    /// Only direct children get the handler, and any onClick they had is replaced.
    /// </summary>
    public static void AddChildListen(GameObject grid, VoidDelegate OnClick)//给目标的所有子物体添加点击事件
    {
        var count = grid.transform.childCount;
		for (int i = 0; i < count; i++)
		{
            EventTriggerListener.Get(grid.transform.GetChild(i).gameObject).onClick = OnClick;
        }
    }
}
