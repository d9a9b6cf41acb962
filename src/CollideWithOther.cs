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
        // A mask is turned into one layer number by dividing by 32, not by a bit lookup. For
        // example a mask of 256 (layer 8) gives 8. The name round trip then yields -1 if that
        // layer has no name.
        int layernum = (int)CollideWithLayer / 32;
        string tempName = LayerMask.LayerToName(layernum);
        int layer = LayerMask.NameToLayer(tempName);

        if (other.gameObject.layer == layer)
        {
            if (ListenerCallBack != null)
            {
                ListenerCallBack.Execute();
            }
        }
    }
}
