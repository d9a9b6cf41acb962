// A plain stand-in for NGUI's NGUITools as this game uses it (a modified NGUI): adding a copy of a
// prefab under a parent, destroying and (de)activating objects. Nothing else of NGUITools is here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Helpers for UI objects.</summary>
public static class NGUITools
{
    /// <summary>
    /// Instantiates the prefab and puts the copy under the parent at local position zero, no
    /// rotation and scale one, on the parent's layer. Returns the copy.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Destroys the object; for a Transform, its GameObject.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        Transform t = obj as Transform;
        if (t != null)
        {
            obj = t.gameObject;
        }
        Object.Destroy(obj);
    }

    /// <summary>Destroys every child of the transform.</summary>
    public static void DestroyChildren(Transform t)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in t)
        {
            children.Add(child.gameObject);
        }
        for (int i = 0; i < children.Count; i++)
        {
            Object.Destroy(children[i]);
        }
    }

    /// <summary>Whether the object exists and is active in the hierarchy.</summary>
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}
