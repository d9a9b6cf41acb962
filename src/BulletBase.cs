/*
 * Drives a pooled projectile from launch to recycling. ResetData is the entry point each time a
 * bullet is fired: it applies the launch impulse for the base type, stores the damage, plays the
 * fire effect and sound, sets the starting roll, schedules a timed recycle, creates an aiming
 * marker and clears trails. Each frame Update turns the bullet toward its direction of travel
 * every second frame and moves the marker to where a forward ray meets terrain. A trigger hit on
 * an obstacle, car or terrain cancels the timed recycle, stops the body, passes the object to
 * PrefabRetrieveManager.AddGameObject and plays the explosion effect.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour
{
    /// <summary>
    /// Knockback impulse given to a hit car on both y and z with this same size, so the default of
    /// 1000 gives the vector (0, 1000, 1000).
    /// </summary>
    public float ExplodePower = 1000; 

    public Vector3 FireRadian;
    /// <summary>
    /// When true, neither _InitRot nor _UpdateRot changes the rotation.
    /// </summary>
    public bool LockRotation;
    /// <summary>
    /// Sends the launch impulse straight down instead of along the given direction; only the base
    /// bullet type applies an impulse at all.
    /// </summary>
    public bool ForceFireToDown = false;
    /// <summary>
    /// Launch impulse size, scaled by the ForcePercent passed to ResetData.
    /// </summary>
    public float Froce = 0;
    /// <summary>
    /// Seconds until _DestroyOfTime recycles the bullet when nothing has been hit.
    /// </summary>
    public float Duration = 0;	//清楚时间
    public GameObject FireObj;
    public GameObject BombObj;
    public AudioClip FireSound;

    protected Rigidbody SelfBody;

    /// <summary>
    /// Damage per hit, set by ResetData and subtracted from the hit car's hp.
    /// </summary>
    protected float Attack;
    void Awake()
    {
        SelfBody = GetComponent<Rigidbody>();
    }
    public GameObject GunsightPrefab;
    private GameObject GunsightObj;

    /// <summary>
    /// Position at the last rotation sample; _UpdateRot turns the bullet to face the displacement
    /// since then.
    /// </summary>
    Vector3 LastPos;
    /// <summary>
    /// Frame countdown rather than a timer: from 0 it drops to -1 and rotates, resets to 2, skips
    /// at 1, rotates at 0, so rotation runs every second frame.
    /// </summary>
    float RotCdCount = 0;
    public bool IsShakeScreen = false;
    protected virtual void Update()
    {
        RotCdCount --;
        if (RotCdCount <= 0)
        {
            _UpdateRot();
            RotCdCount = 2;
        }
        _GunsightUpdate();
    }

    private void _UpdateRot()
    {
        if (LockRotation)
        {
            return;
        }
        if (SelfBody != null)
        {
            // Only bodies under gravity curve in flight, so only they are turned while moving.
            if (SelfBody.useGravity)
            {
                Vector3 rotDir = (transform.position - LastPos).normalized;
                // Vector3.Angle returns 0 to 180 with no sign, so the sign comes from the
                // direction's y: moving down-right at 45 degrees gives 45, flipped to -45.
                float degree = Vector3.Angle(Vector3.right, rotDir);
                if (rotDir.y < 0)
                {
                    degree = -degree;
                }
                transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.x, transform.rotation.y, degree));
                // Sampled only on frames that rotate, so each direction spans two frames of
                // travel.
                LastPos = transform.position;
            }

        }
    }

    private void _GunsightUpdate()
    {
        if (GunsightObj == null)
        {
            return;
        }

        RaycastHit hit;
        // Looks up to 40 units ahead along the bullet's facing, against terrain only.
        bool isCol = Physics.Raycast(transform.position, transform.right, out hit, 40, LayerMask.GetMask(new string[] { DefineLayerName.TerrainLayerName }));
        if (isCol)
        {
            GunsightObj.transform.position = hit.point;
            // The marker grows with distance: a hit 10 units away gives scale 1 + 10/5 = 3.
            GunsightObj.transform.localScale = new Vector3(1, 1, 1) * (1 + Vector3.Distance(transform.position, hit.point) / 5f);
        }
        else
        {
            // Parks the marker far off to the left while no terrain is in range.
            GunsightObj.transform.position = Vector3.right * -1000;
        }

    }

    public void _SetVelocity(Vector3 v3)
    {
        GetComponent<Rigidbody>().velocity = new Vector3(v3.x, v3.y, v3.z);
    }
   
	
    /// <summary>
    /// Subclasses returning another GetBulletType skip both the impulse and the starting roll.
    /// Invoke schedules _DestroyOfTime after Duration seconds; a hit calls _ToDestroy, whose
    /// CancelInvoke removes that pending call so the bullet is not handed back a second time.
    /// </summary>
    public virtual void ResetData(Vector3 Direction, float attack, float ForcePercent, CarBase Target = null)
    {
        if (GetBulletType() == DefineEnum.BulletType.Base)
        {
            if (ForceFireToDown)
            {
                SelfBody.AddForce(Vector3.down * Froce * ForcePercent, ForceMode.Impulse);
            }
            else
            {
                SelfBody.AddForce(Direction * Froce * ForcePercent, ForceMode.Impulse);
            }
        }
        Attack = attack;
        _AddFireEffect();
        _PlaySound();
        _InitRot(Direction);
        Invoke("_DestroyOfTime", Duration);
        // Seeds the rotation sample so the first _UpdateRot measures from the launch point.
        LastPos = transform.position;

        _CreateGunsight();
        // Runs last, after the bullet is placed for this shot, so its trails start empty instead
        // of keeping points from earlier use.
        ClearEffect();
    }
    /// <summary>
    /// 清楚特效
    /// </summary>
    private void ClearEffect()
    {
        var traiEffect = gameObject.GetComponentsInChildren<TrailRenderer>();
        for (int i = 0; i < traiEffect.Length; i ++)
        {
            traiEffect[i].Clear();
        }
    }


    /// <summary>
    /// Obstacle, player or participant car, and terrain layers count as hits; any other layer is
    /// ignored and the bullet flies on.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        bool BulletIsCollider = false;
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.ObstacleLayerName))
        {
            ObstacleBox obstacle = other.gameObject.GetComponent<ObstacleBox>();
            if (obstacle != null)
            {
                obstacle.PlayDestroy(3f);
            }
            BulletIsCollider = true;
        }
        //伤平玩家
        else if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.PlayerLayerName) || other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.ParticipantLayerName))
        {

            // Searches the collider's object and its parents for the car.
            var car = other.gameObject.GetComponentInParent<CarBase>();
            car.AddHp(-Attack);
            // The knockback goes to the first Rigidbody found under the car.
            car.GetComponentInChildren<Rigidbody>().AddForce(new Vector3(0, ExplodePower, ExplodePower), ForceMode.Impulse);

                
            BulletIsCollider = true;
        }
        //碰到地板
        else if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            BulletIsCollider = true;
        }
        if (BulletIsCollider)
        {
            _ToDestroy();
            _AddBombEffect();
        }

    }

    /// <summary>
    /// 添加发射特效
    /// </summary>
    private void _AddFireEffect()
    {
        if (FireObj == null)
        {
            return;
        }

        // Reuses a pooled effect looked up by the prefab's name; only a freshly made one is
        // parented under the battlefield effect layer and given a DestroyByTime of 1 second.
        GameObject EffectObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(FireObj.name);

        if (EffectObj == null)
        {
            EffectObj = GameObject.Instantiate(FireObj);
            EffectObj.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();
            EffectObj.AddComponent<DestroyByTime>().Duration = 1;
        }
        EffectObj.GetComponent<DestroyByTime>().Play();
        EffectObj.transform.position = transform.position;
    }
    /// <summary>
    /// 添加爆炸特效
    /// </summary>
    private void _AddBombEffect()
    {
        if (BombObj == null)
        {
            return;
        }

        GameObject EffectObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(BombObj.name);

        if (EffectObj == null)
        {
            EffectObj = GameObject.Instantiate(BombObj);
            EffectObj.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();
            EffectObj.AddComponent<DestroyByTime>().Duration = 1;
        }
        EffectObj.GetComponent<DestroyByTime>().Play();
        EffectObj.transform.position = transform.position;


        if (IsShakeScreen)
        {
            CInstance<BattleFieldManager>.GetInstance().MainCamera.Shake();
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    private void _ToDestroy()
    {
        // Cancels the timed recycle scheduled in ResetData before the object goes back to the
        // pool.
        CancelInvoke();
        SelfBody.velocity = Vector3.zero;

        CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
    }
    /// <summary>
    /// 移除时执行
    /// </summary>
    protected virtual void _DestroyOfTime()
    {
        //修改为回收
        SelfBody.velocity = Vector3.zero;
        CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
    }

    /// <summary>
    /// 播放发射声音
    /// </summary>
    private void _PlaySound()
    {
        if (FireSound)
        {
            CInstance<BattleFieldManager>.GetInstance().PlaySound(FireSound);
        }
    }


    /// <summary>
    /// 初始化方向
    /// </summary>
    /// <param name="dir"></param>
    private void _InitRot(Vector3 dir)
    {
        if (LockRotation)
        {
            return;
        }
        if (GetBulletType() == DefineEnum.BulletType.Base)
        {
            float degree = Vector3.Angle(Vector3.right, dir);
            
            if (dir.y < 0)
            {
                degree = -degree;
            }
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.x, transform.rotation.y, degree));
        }
    }


    private void _CreateGunsight()
    {
        if (GunsightPrefab && GunsightObj == null)
        {
            GunsightObj = GameObject.Instantiate(GunsightPrefab);
            GunsightObj.transform.parent = transform;
            GunsightObj.transform.position = Vector3.right * -1000;
        }

    }




    public virtual DefineEnum.BulletType GetBulletType()
    {
        return DefineEnum.BulletType.Base;
    }
}
