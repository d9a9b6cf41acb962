/*
 * Component whose Start and Update do nothing.
 */
using UnityEngine;

public class EnemyPlane : MonoBehaviour {


	void Start () {
		
	}

	void Update () {
		
	}
}
