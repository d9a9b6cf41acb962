using UnityEngine;

/// <summary>
/// Singleton base of the managers. GetInstance returns the one instance: the one already in the
/// scene, or a new GameObject named after the class that holds it and outlives scene loads.
/// </summary>
public class CInstance<T> : MonoBehaviour where T : CInstance<T>
{
    public static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
        }
        return _instance;
    }
}
