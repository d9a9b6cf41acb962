// A plain stand-in for NGUI's EventDelegate as this game uses it (a modified NGUI): a list entry
// that wraps a parameterless callback. It does not serialize a target and method name the way
// NGUI's inspector-made delegates do; only callbacks added in code run.
using System.Collections.Generic;

/// <summary>
/// One entry of an NGUI event list (UIButton.onClick, UIToggle.onChange, UITweener.onFinished...).
/// </summary>
[System.Serializable]
public class EventDelegate
{
    /// <summary>The parameterless callback NGUI event lists hold.</summary>
    public delegate void Callback();

    [System.NonSerialized]
    private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Runs the callback, if there is one.</summary>
    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>
    /// Runs every entry of the list in order. The entries are read first, so a callback may add to
    /// or remove from the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] entries = list.ToArray();
        for (int i = 0; i < entries.Length; i++)
        {
            if (entries[i] != null)
            {
                entries[i].Execute();
            }
        }
    }

    /// <summary>
    /// Appends the callback to the list. Each call appends another entry, even for a callback
    /// already there.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Removes the first entry whose callback equals the given one (same method on the same
    /// target); returns whether one was removed.
    /// </summary>
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && callback.Equals(list[i].mCallback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
