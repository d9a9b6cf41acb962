/*
 * A marker sprite that can be shown or hidden and that records in ColliderTerrian whether it
 * touches a collider on the terrain layer; ResetState clears the flag and hides the sprite.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour {
    [HideInInspector]
    public bool ColliderTerrian;

	[HideInInspector]
	public DrawBulletPath dbp;

	/// <summary>
	/// The index.
	/// </summary>
	public int Index=-1;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ResetState() { 
        ColliderTerrian=false;

        Hide();
    }

	public void Show()
	{
		this.transform.GetComponent<SpriteRenderer> ().enabled=true;
	}

	public void Hide()
	{
		this.transform.GetComponent<SpriteRenderer> ().enabled=false;
	}

    public void OnTriggerEnter(Collider other)
    {
        // Enter and Stay both set the flag. So if an exit clears it while another terrain collider
        // still overlaps, the next Stay sets it again.
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            ColliderTerrian = true;
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            ColliderTerrian = true;
        }
    }
	
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            ColliderTerrian = false;
        }
    }
}
