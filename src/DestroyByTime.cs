/*
 * Returns its object to the prefab pool Duration seconds after Play is called.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float Duration = 2f;


    public void Play(){
        Invoke("_Destroy", Duration);
    }

    void _Destroy()
    {
        CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
    }
}
