/*
 * Stretches a laser transform each frame so it reaches the first terrain hit within 50 units along
 * this object's forward axis, and moves an explosion transform to the hit point. Awake stores the
 * laser's x/y scale ratio so that the width follows the length.
 */
using UnityEngine;

/// <summary>
/// 激光脚本
/// </summary>
public class LaserEffectCtr : MonoBehaviour
{
    [Header("激光组件")]
    public Transform _laser;
    [Header("爆炸组件")]
    public Transform _bomb;

    Transform effectTrm;

    RaycastHit _hitinfo;

    [Header("1米世界距离  等于x缩放值")]
    public float THEDIS = 1.7f;

    float _currentDis;

    Vector3 _cacheScale;


    float offsetScaleX;
    void Awake()
    {
        if (_laser == null || _bomb == null)
        {
            Destroy(this);
            return;
        }
        // With a starting scale of (0.5, 1) the ratio is 0.5. A hit at 4 units with THEDIS 1.7
        // then gives y 6.8 and x 3.4.
        offsetScaleX = _laser.localScale.x / _laser.localScale.y;
        _cacheScale = _laser.localScale;
    }

    void Update()
    {
        _cheackEnd();
    }

    void _cheackEnd() {
        bool isHit = Physics.Raycast(transform.position, transform.forward, out _hitinfo, 50, LayerMask.GetMask(DefineLayerName.TerrainLayerName));

        if (isHit)
        {
            _currentDis = _hitinfo.distance;

            _cacheScale.y = THEDIS * _currentDis;
            _cacheScale.x = _cacheScale.y * offsetScaleX;

            _bomb.transform.position = _hitinfo.point;
        }
        else
        {
            // When nothing is hit, the laser uses a fixed length of 10 and the explosion is moved
            // 1000 units along negative x.
            _cacheScale.y = 10.0f;
            _cacheScale.x = _cacheScale.y * offsetScaleX;
            _bomb.transform.position = -Vector3.right * 1000f;
        }
        _laser.localScale = _cacheScale;
    }
}
