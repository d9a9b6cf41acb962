// A plain stand-in for NGUI's root, camera, panels, grid, scroll view, spring and drag-and-drop
// item as this game uses them (a modified NGUI). The root scales itself to the screen; panels hold
// depth, sorting order and clipping; the grid places its children in cells. Nothing is drawn or
// clipped, and scroll views have no momentum or scroll bars.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The top of the UI: the virtual screen size the UI is laid out for.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;

    public int manualHeight = 720;

    /// <summary>The UI height in UI units; the root fits the screen to its manual height.</summary>
    public int activeHeight
    {
        get { return manualHeight; }
    }

    /// <summary>As NGUI's UIRoot: scales the root so that activeHeight UI units are 2 world units.</summary>
    private void Start()
    {
        float size = 2f / activeHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}

/// <summary>Marks the camera that sees the UI.</summary>
public class UICamera : MonoBehaviour
{
    private static Camera mCurrentCamera;

    /// <summary>
    /// The UI camera: the Camera of the first UICamera to wake, else the first Camera under the
    /// UIRoot.
    /// </summary>
    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera == null)
            {
                UIRoot root = Object.FindObjectOfType<UIRoot>();
                if (root != null)
                {
                    mCurrentCamera = root.GetComponentInChildren<Camera>();
                }
            }
            return mCurrentCamera;
        }
        set { mCurrentCamera = value; }
    }

    private void Awake()
    {
        if (mCurrentCamera == null)
        {
            mCurrentCamera = GetComponent<Camera>();
        }
    }
}

/// <summary>Holds the enum of how a panel clips its content.</summary>
public class UIDrawCall
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}

/// <summary>A layer of the UI: widgets under it draw in its depth and sorting order.</summary>
public class UIPanel : UIRect
{
    public int depth;

    public int sortingOrder;

    /// <summary>Held only; nothing is clipped.</summary>
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

    [SerializeField]
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

/// <summary>
/// Lays its children out in cells, ordered by name: row by row (Horizontal) or column by column
/// (Vertical), maxPerLine to a line (0 for one line).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    public int maxPerLine;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    private void Start()
    {
        Reposition();
    }

    /// <summary>
    /// The children ordered by name (ordinal; children of equal names keep their order).
    /// </summary>
    public List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        return children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
    }

    /// <summary>The child at that place of GetChildList, or null.</summary>
    public Transform GetChild(int index)
    {
        List<Transform> children = GetChildList();
        return index >= 0 && index < children.Count ? children[index] : null;
    }

    /// <summary>Puts the object under the grid and lays the grid out again.</summary>
    public void AddChild(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        trans.parent = transform;
        Reposition();
    }

    /// <summary>Moves each child, in GetChildList order, to its cell; z is kept.</summary>
    public void Reposition()
    {
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int column = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            Transform t = children[i];
            t.localPosition = new Vector3(column * cellWidth, -row * cellHeight, t.localPosition.z);
        }
    }
}

/// <summary>
/// A scrolled area. The game's LoopScroll subclass runs its own Awake and Start, calling
/// InitUIScrollView and CheckScrollbars itself.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    /// <summary>The scroll views that are on.</summary>
    public static List<UIScrollView> list = new List<UIScrollView>();

    /// <summary>Whether the content springs back inside the panel after a drag; held only.</summary>
    public bool restrictWithinPanel = true;

    /// <summary>Set once Start has run.</summary>
    protected bool mStarted;

    protected Transform mTrans;

    protected UIPanel mPanel;

    /// <summary>Always false: dragging a scroll view is not simulated.</summary>
    public bool isDragging
    {
        get { return false; }
    }

    private void Awake()
    {
        InitUIScrollView();
    }

    private void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
        if (mStarted)
        {
            CheckScrollbars();
        }
    }

    private void Start()
    {
        mStarted = true;
        CheckScrollbars();
    }

    private void OnDisable()
    {
        list.RemoveAll(view => ReferenceEquals(view, this));
    }

    /// <summary>Caches the transform and the panel of the view.</summary>
    protected virtual void InitUIScrollView()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
    }

    /// <summary>NGUI updates the scroll bars here; there are none to update.</summary>
    protected virtual void CheckScrollbars()
    {
    }
}

/// <summary>Centres a scroll view on its nearest child; only its finish callback is held.</summary>
public class UICenterOnChild : MonoBehaviour
{
    [System.NonSerialized]
    public SpringPanel.OnFinished onFinished;
}

/// <summary>
/// Springs a scroll view's local position to a target, on unscaled time, then turns itself off
/// and calls onFinished.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;

    /// <summary>How fast it closes in: each second the distance shrinks by a factor e^strength.</summary>
    public float strength = 10f;

    [System.NonSerialized]
    public OnFinished onFinished;

    private void Update()
    {
        float step = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 pos = Vector3.Lerp(transform.localPosition, target, step);
        if ((pos - target).sqrMagnitude < 0.01f)
        {
            pos = target;
            enabled = false;
        }
        transform.localPosition = pos;
        if (!enabled && onFinished != null)
        {
            onFinished();
        }
    }

    /// <summary>Starts (or retargets) the spring on the object, adding one when it has none.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// An object that follows drags: the first OnDrag starts the drag, each OnDrag moves it by its
/// delta, and OnDragEnd or the release ends it. Subclasses hook the three steps.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    [System.NonSerialized]
    private bool mDragging;

    protected virtual void OnDragDropStart()
    {
    }

    /// <summary>Moves the object by the delta in local units.</summary>
    protected virtual void OnDragDropMove(Vector2 delta)
    {
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    protected virtual void OnDragDropEnd()
    {
    }

    protected virtual void OnDragStart()
    {
        if (!mDragging)
        {
            mDragging = true;
            OnDragDropStart();
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        OnDragStart();
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (mDragging)
        {
            mDragging = false;
            OnDragDropEnd();
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            OnDragEnd();
        }
    }
}
