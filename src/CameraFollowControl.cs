/*
 * Each LateUpdate copies CameraPoint's x and y to this object, and its z too unless LockPositionZ
 * keeps the current depth; nothing moves while CameraPoint is unset.
 */
using UnityEngine;

public class CameraFollowControl : MonoBehaviour
{
    public Transform CameraPoint;
    public bool LockPositionZ;

    Vector3 CachePos = new Vector3();
    void Start()
    {
    }
    void LateUpdate()
    {
        if (CameraPoint)
        {
            CachePos.x = CameraPoint.position.x;
            CachePos.y = CameraPoint.position.y;
            if (LockPositionZ)
                CachePos.z = transform.position.z;
            else
                CachePos.z = CameraPoint.position.z;

            transform.position = CachePos;
        }
    }
}
