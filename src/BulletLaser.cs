/*
 * Turns the base bullet into a beam that stays attached to a WeaponLaser. After the base ResetData
 * it caches its LineRenderer and BoxCollider and starts at zero length; each frame it casts from
 * the launcher's fire position along its current direction, snaps the length to the first player
 * or terrain hit or grows it toward 30 units, then redraws the line, moves the hit effect and
 * resizes the collider to match. Players in the trigger take damage on entry and then once every
 * _MakeHurtFrequency seconds. On timeout the object is deactivated instead of pooled.
 */
using UnityEngine;

public class BulletLaser : BulletBase
{

    private const float MAXLENGTH = 50f;

    /// <summary>
    /// Units of beam length added per second while nothing is hit.
    /// </summary>
    public float _LengthAdditionSpeed = 20f;

    /// <summary>
    /// Seconds between damage ticks while a player stays in the beam.
    /// </summary>
    public float _MakeHurtFrequency = 0.5f;

    /// <summary>
    /// Must be set before ResetData, because RefreshLaserValue reads the fire position, direction
    /// and rotation from it.
    /// </summary>
    [HideInInspector]
    public WeaponLaser SelfLauncher;

    public Transform HitEffectObj;

    private int ColliderMask;
    private float _CurrentLength;

    private Vector3 _LinePosCache;

    private Vector3 _EndPos;

    private LineRenderer _LineRender;
    private BoxCollider _Collider;

    private Vector3 _ColliderCenterCache;
    private Vector3 _ColliderSizeCache;
    private Vector3 _SelfRotCsche;

    private int _PlayerLayer;

    /// <summary>
    /// Replaces the base Update entirely, so the beam does no rotation sampling or gunsight
    /// tracking.
    /// </summary>
    protected override void Update()
    {
        RayCheackUpdate();
    }


    public override void ResetData(Vector3 Direction, float attack, float ForcePercent, CarBase Target = null)
    {
        base.ResetData(Direction, attack, ForcePercent, Target);
        _LineRender = gameObject.GetComponent<LineRenderer>();
        _Collider = gameObject.GetComponent<BoxCollider>();
        ColliderMask = LayerMask.GetMask(new string[] { DefineLayerName.PlayerLayerName, DefineLayerName.TerrainLayerName });
        _ColliderSizeCache = _Collider.size;
       
        _CurrentLength = 0f;

        // Restarts the damage tick timer for this firing.
        _MakeHurtFreCount = 0;

        _PlayerLayer = LayerMask.NameToLayer(DefineLayerName.PlayerLayerName);

        RefreshLaserValue();
    }


    private void RayCheackUpdate()
    {

        Vector3 direction = SelfLauncher.GetCurrentDirection();
        Vector3 firePos = SelfLauncher.GetFirePos().position;


        RaycastHit hit;
        // The ray is only as long as the current beam, so a hit can only shorten it.
        bool collider = Physics.Raycast(firePos, direction, out hit, _CurrentLength, ColliderMask);
        if (collider)
        {
            _CurrentLength = Vector3.Distance(firePos, hit.point);
        }
        else
        {
            // Growth stops at 30; with the default speed of 20 the beam reaches it in 1.5 seconds.
            if (_CurrentLength < 30f)
            {
                _CurrentLength += Time.deltaTime * _LengthAdditionSpeed;
            }
        }
        RefreshLaserValue();
        _LineRender.SetPosition(0, firePos);
        _EndPos = direction * _LinePosCache.x + SelfLauncher.GetFirePos().position;
        _LineRender.SetPosition(1, _EndPos);
        
        // The collider spans back from the origin along local x: at length 10, center x is -5 and
        // size x is 10.
        _Collider.center = _ColliderCenterCache;
        _Collider.size = _ColliderSizeCache;
    }


    private void RefreshLaserValue()
    {
        _LinePosCache.x = _CurrentLength;
        _ColliderCenterCache.x = -_CurrentLength / 2;
        _ColliderSizeCache.x = _CurrentLength;
        _EndPos = SelfLauncher.GetCurrentDirection() * _LinePosCache.x + SelfLauncher.GetFirePos().position;
        HitEffectObj.position = _EndPos;


        Vector3 parentRot = SelfLauncher.getCurrentRot();
        _SelfRotCsche.z = parentRot.z + 3;
        if (SelfLauncher != null)
        {
            transform.localRotation = Quaternion.Euler(_SelfRotCsche);
            transform.position = SelfLauncher.GetFirePos().position;
        }
    }

    private float _MakeHurtFreCount = 0;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != _PlayerLayer)
        {
            return;
        }
        HitTarget(other.GetComponentInParent<CarBase>());
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != _PlayerLayer)
        {
            return;
        }
        _MakeHurtFreCount += Time.deltaTime;
        // The counter is shared by every staying player collider and reset by any hit, including
        // an entry.
        if (_MakeHurtFreCount >= _MakeHurtFrequency)
        {
            HitTarget(other.GetComponentInParent<CarBase>());
        }

    }

    private void HitTarget(CarBase car)
    {
        if (!car)
        {
            return;
        }

        car.AddHp(-Attack);
        _MakeHurtFreCount = 0;
    }
    /// <summary>
    /// Deactivates the object instead of handing it to the pool.
    /// </summary>
    protected override void _DestroyOfTime()
    {
        gameObject.SetActive(false);
    }

}
