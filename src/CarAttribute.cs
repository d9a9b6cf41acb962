using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class CarAttribute : MonoBehaviour {

    public CarAttribute(){}

    // Use this for initialization
    void Start () {
	
	}
}
