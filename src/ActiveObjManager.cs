/*
 * Pools GameObjects by name. CreateObj reuses an inactive instance stored under the prefab's clone
 * name, or instantiates a new one. Recycle parks an object far to the side, deactivates it and
 * files it under its current name. Begin must be called before either method because it creates
 * the dictionary, and calling it again drops every pooled object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActiveObjManager : CInstance<ActiveObjManager>
{
    private Dictionary<string, System.Collections.Generic.List<UnityEngine.GameObject>> _pool;
    private UnityEngine.Vector3 _recyclePos = new UnityEngine.Vector3(-1000f, 0f, 0f);

    public void Begin()
    {
        this._pool = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UnityEngine.GameObject>>();
    }

    public UnityEngine.GameObject CreateObj(UnityEngine.GameObject obj, UnityEngine.Vector3 birthPos, UnityEngine.Transform parent = null)
    {
        // Instantiate names each copy "<prefab>(Clone)", and Recycle files objects under their
        // instance name, so this is where recycled copies of this prefab land. Example: prefab
        // "Gem" is looked up as "Gem(Clone)". Renaming an instance breaks the match.
        string key = obj.name + "(Clone)";
        if (this._pool.ContainsKey(key) && this._pool[key].Count > 0)
        {
            // The oldest recycled instance is handed out first.
            UnityEngine.GameObject pooledObj = this._pool[key][0];
            this._pool[key].RemoveAt(0);
            // With a null parent, a pooled object keeps whatever parent it had before.
            if (parent != null)
            {
                pooledObj.transform.parent = parent;
            }
            pooledObj.transform.position = birthPos;
            pooledObj.SetActive(true);
            return pooledObj;
        }
        // A new instance is not activated here; it keeps the prefab's active state.
        UnityEngine.GameObject newObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(obj);
        if (parent != null)
        {
            newObj.transform.parent = parent;
        }
        newObj.transform.position = birthPos;
        return newObj;
    }

    public void Recycle(UnityEngine.GameObject obj)
    {
        // Recycled objects are moved to x -1000 as well as deactivated.
        obj.transform.position = this._recyclePos;
        if (this._pool.ContainsKey(obj.name))
        {
            obj.SetActive(false);
            this._pool[obj.name].Add(obj);
        }
        else
        {
            System.Collections.Generic.List<UnityEngine.GameObject> list = new System.Collections.Generic.List<UnityEngine.GameObject>();
            obj.SetActive(false);
            list.Add(obj);
            this._pool.Add(obj.name, list);
        }
    }
}
