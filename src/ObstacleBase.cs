/*
 * An obstacle with a rigid body that records its start position in Awake and raises its sprites'
 * sort orders. If DestroyAfterCollider is set, it hides itself 0.1 s after the player's car hits
 * it. ResetData brings it back at its start position and at rest.
 */
using UnityEngine;
/// <summary>
/// 阻障物  基类
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class ObstacleBase : MonoBehaviour {
	/// <summary>
    /// 碰撞后是否销毁
	/// </summary>
	public bool DestroyAfterCollider ;

    Rigidbody SelfBody;
    /// <summary>
    /// 本地坐标系坐标
    /// </summary>
    Vector3 localPosition;
    void Awake()
    {
        localPosition = transform.localPosition;
        _InitZorder();
    }


    /// <summary>
    /// Cached on first use; RequireComponent makes sure a Rigidbody is present.
    /// </summary>
    Rigidbody _GetBody()
    {
        if (SelfBody == null)
        {
            SelfBody = GetComponent<Rigidbody>();
        }
        return SelfBody;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.PlayerLayerName))
        {
            if (DestroyAfterCollider)
            {
                Invoke("ToDestroy", 0.1f);
            }
        }
    }

    protected virtual void ToDestroy()
    {
        // The object is only deactivated, not destroyed, so ResetData can reuse it.
        gameObject.SetActive(false);
    }

    public void ResetData()
    {
        gameObject.SetActive(true);
        transform.localPosition = localPosition;
        _GetBody().velocity = Vector3.zero;
    }


    void _InitZorder()
    {
        SpriteRenderer[] childrenRenderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < childrenRenderers.Length; i++)
        {
            childrenRenderers[i].sortingOrder = (int)DefineEnum.DisplayZorder.Obstacle + childrenRenderers[i].sortingOrder;
        }
    }
}
