// A plain stand-in for NGUI's tweens and typewriter as this game uses them (a modified NGUI whose
// TypewriterEffect.ResetToBeginning takes the text). They advance with the frames, apply their
// value and run onFinished when done. Only linear, play-once tweens forward; no curves or loops.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens: while enabled, moves a factor from 0 to 1 over duration seconds, applies
/// it, and at 1 turns itself off and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    /// <summary>When true (NGUI's default) the tween runs on unscaled time.</summary>
    public bool ignoreTimeScale = true;

    [System.NonSerialized]
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized]
    private float mFactor;

    /// <summary>Plays on from the current point.</summary>
    public void PlayForward()
    {
        enabled = true;
    }

    /// <summary>Goes back to the start and applies it.</summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + delta / duration) : 1f;
        OnUpdate(mFactor);
        if (mFactor >= 1f)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Applies the tween at factor (0 at the start, 1 at the end).</summary>
    protected abstract void OnUpdate(float factor);
}

/// <summary>Tweens the alpha of the UIRect on the same object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}

/// <summary>Tweens the object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;

    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

/// <summary>
/// Types the text of the UILabel on the same object in, charsPerSecond characters a second on
/// unscaled time, and runs onFinished once the whole text shows. It starts again when enabled,
/// when ResetToBeginning gives it a text, or when the game sets the label's text.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    [System.NonSerialized]
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized]
    private string mFullText;

    /// <summary>The text last written to the label; null until the first Update reads it.</summary>
    [System.NonSerialized]
    private string mShown;

    [System.NonSerialized]
    private float mProgress;

    [System.NonSerialized]
    private bool mActive;

    /// <summary>Starts typing the given text from its first character.</summary>
    public void ResetToBeginning(string text)
    {
        mFullText = text ?? "";
        mProgress = 0f;
        mActive = true;
        mShown = "";
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = mShown;
        }
    }

    private void OnEnable()
    {
        mShown = null;
    }

    private void Update()
    {
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }
        if (label.text != mShown)
        {
            // The text was set from outside (or this is the first frame): type it from the start.
            mFullText = label.text ?? "";
            mProgress = 0f;
            mActive = true;
        }
        if (!mActive)
        {
            return;
        }
        mProgress += charsPerSecond * Time.unscaledDeltaTime;
        int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mProgress));
        mShown = mFullText.Substring(0, count);
        label.text = mShown;
        if (count >= mFullText.Length)
        {
            mActive = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
