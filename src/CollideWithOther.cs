using UnityEngine;

/// <summary>
/// 指定碰撞到的某一层进行碰撞监听
/// </summary>
public class CollideWithOther : MonoBehaviour {

    public LayerMask CollideWithLayer;

    public EventDelegate ListenerCallBack;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        // The mask holds one bit per layer: a mask of 512 (layer 9) fires for objects on layer 9.
        if (((int)CollideWithLayer & (1 << other.gameObject.layer)) != 0)
        {
            if (ListenerCallBack != null)
            {
                ListenerCallBack.Execute();
            }
        }
    }
}
