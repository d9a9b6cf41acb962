/*
 * Extension helpers for Unity objects and LitJson data, plus a coroutine wait measured in unscaled
 * real time. Position helpers work on world space one axis at a time. Per-object string tags live
 * in one static dictionary keyed by instance ID and shared by every caller. JSON reads fall back
 * to 0 or an empty string when a field is absent.
 */
using UnityEngine;
using System.Timers;
using System.Collections.Generic;
using LitJson;

public static class Extensions
{
	public static void SetPositionX(this Transform t, float newX)
	{
		// Rebuilds the whole vector because Transform.position returns a struct copy whose fields
		// cannot be assigned in place.
		t.position = new Vector3(newX, t.position.y, t.position.z);
	}

	public static void SetPositionY(this Transform t, float newY)
	{
		t.position = new Vector3(t.position.x, newY, t.position.z);
	}
	
	public static void SetPositionZ(this Transform t, float newZ)
	{
		t.position = new Vector3(t.position.x, t.position.y, newZ);
	}

	public static float GetPositionX(this Transform t)
	{
		return t.position.x;
	}
	
	public static float GetPositionY(this Transform t)
	{
		return t.position.y;
	}
	public static float GetPositionZ(this Transform t)
	{
		return t.position.z;
	}

	public static bool HasRigidbody(this GameObject gobj)
	{
		return gobj.GetComponent<Rigidbody>() != null;
	}
	
	public static bool HasAnimation(this GameObject gobj)
	{
		return gobj.GetComponent<Animation>() != null;
	}

	public static void SetSpeed(this Animation anim, float newSpeed)
	{
		// Affects only the state of the default clip; throws if the animation has no clip set.
		anim[anim.clip.name].speed = newSpeed;
	}

	/// <summary>
	/// Keys are instance IDs boxed as ints, and nothing here removes entries, so tags remain after
	/// their objects are destroyed.
	/// </summary>
	static Dictionary<System.Object, string> _data = new Dictionary<System.Object, string>();
	public static string GetUserData(this UnityEngine.Object obj)
	{
		if (_data.ContainsKey(obj.GetInstanceID()))
		{
			return _data[obj.GetInstanceID()];
		}

		return string.Empty;
	}

	public static void SetUserData(this UnityEngine.Object obj, System.Object value)
	{
		if (_data.ContainsKey(obj.GetInstanceID()))
		{
			// Stores the value's string form, so 5 is read back as "5"; a null value throws at
			// ToString.
			_data[obj.GetInstanceID()] = value.ToString();
		}
		else
		{
			_data.Add(obj.GetInstanceID(), value.ToString());
		}
	}

    public static int Get(this JsonData jData , string name)
    {
        int resut = 0;
        // Null data or a missing key yields 0; a non-integer value such as "1.5" makes int.Parse
        // throw.
        if (jData != null && jData.ContainsKey(name))
        {
            resut = int.Parse(jData[name].ToString());
        }

        return resut;
    }

    public static string GetString(this JsonData jData, string name)
    {
        Debug.Log(name);
        // Returns an empty string when the key is absent; jData must be non-null here.
        if (jData.ContainsKey(name) )
		{
            return jData[name].ToString();
		}

        return string.Empty;
    }

    //给某物体挂载脚本并进行初始化调用
    public static T AddComponent<T>(this GameObject gobj, int value) where T:UIBase
    {
        T com = gobj.AddComponent<T>();
        // Runs right after AddComponent returns, before the caller gets the component.
        com.BeforAwake();
        return com;
    }
}





public class WaitForSecondsRealtime : CustomYieldInstruction
{
    float waitTime;

    public WaitForSecondsRealtime(float time)
    {
        // The deadline is fixed at construction: created at 10.0 s with time 2, it waits until
        // realtimeSinceStartup reaches 12.0 s, ignoring Time.timeScale.
        waitTime = Time.realtimeSinceStartup + time;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < waitTime; }
    }
}
