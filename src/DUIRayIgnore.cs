/*
 * Makes its UI element always fail canvas raycasts, letting clicks pass through.
 */
using UnityEngine;

public class DUIRayIgnore : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid( Vector2 screenPoint, Camera eventCamera  ) 
	{
		return false;
	}
}
