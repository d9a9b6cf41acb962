/*
 * Pools inactive game objects by name. AddGameObject files an object under its current name and
 * deactivates it. GetGameObject hands back the most recently added object, active, with its
 * particles and sound restarted. Callers pass the prefab name, and the pool adds the suffix that
 * Instantiate gives clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabRetrieveManager : CInstance<PrefabRetrieveManager> {


    private Dictionary<string, List<GameObject>> GameObjectCacheDic;

	// Use this for initialization
	public PrefabRetrieveManager () {
        GameObjectCacheDic = new Dictionary<string, List<GameObject>>();

	}
	
    public void AddGameObject(GameObject Obj)
    {
        string key = Obj.name;
        if(GameObjectCacheDic.ContainsKey(key))
        {
            GameObjectCacheDic[key].Add(Obj);
        }
        else
        {
            List<GameObject> cacheLst = new List<GameObject>();
            cacheLst.Add(Obj);
            GameObjectCacheDic.Add(key, cacheLst);
        }
        Obj.SetActive(false);
    }

    /// <summary>
    /// ObjName不带clone
    /// </summary>
    public GameObject GetGameObject(string objName)
    {
        // Example: "FollowBullet01" looks up "FollowBullet01(Clone)", the name Instantiate gave
        // the object before it was pooled.
        string key = objName + "(Clone)";
        if(GameObjectCacheDic.ContainsKey(key))
        {
            int count = GameObjectCacheDic[key].Count;
            if(count > 0)
            {
                // Takes the last entry, so the pool works last in, first out; a destroyed entry is
                // still taken out and null is returned.
                GameObject obj = GameObjectCacheDic[key][count - 1];
                GameObjectCacheDic[key].Remove(obj);
                if(obj == null)
                {
                    return null;
                }
                obj.SetActive(true);

                _CheackParticle(obj);
                _CheackSound(obj);
                return obj;
            }else
            {
                return null;
            }
        }else
        {
            return null;
        }

    }

    public T GetGameObjectComp<T>(string objName) where T : Component
    {
        return null;
    }


    public void Destroy()
    {
        Destroy(this);
    }

    void _CheackSound(GameObject obj)
    {
        SoundPlayer sp = obj.GetComponent<SoundPlayer>();
        if(sp != null)
        {
            sp.ResetData();
        }
    }
    void _CheackParticle(GameObject obj)
    {
        ParticleSystem[] ps = obj.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            // Particles are moved to the effect layer and played again.
            ps[i].gameObject.layer = DefineLayerName.GetEffectLayer();
            ps[i].Play();
        }
       
    }


 
	

}
