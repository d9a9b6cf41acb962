// A plain stand-in for NGUI's UIEventListener as this game uses it (a modified NGUI whose click
// and press delegates are the global VoidDelegateGameObject and BoolDelegate). It reacts to the
// OnClick, OnPress and OnDrag messages that a tap or drag sends; no raycast or input is read here.
using UnityEngine;

/// <summary>Callback with the object an event happened on (UIEventListener.onClick).</summary>
public delegate void VoidDelegateGameObject(GameObject go);

/// <summary>Callback with the object and the new state (UIEventListener.onPress).</summary>
public delegate void BoolDelegate(GameObject go, bool state);

/// <summary>
/// Forwards the NGUI messages its GameObject receives to the delegates the game assigns.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    /// <summary>Callback with the object and the drag delta (UIEventListener.onDrag).</summary>
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    [System.NonSerialized]
    public VoidDelegateGameObject onClick;

    [System.NonSerialized]
    public BoolDelegate onPress;

    [System.NonSerialized]
    public VectorDelegate onDrag;

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    /// <summary>Returns the object's listener, adding one when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
