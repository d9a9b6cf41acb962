/*
 * Watches the car body's collisions with the terrain layer and treats lasting contact as an
 * overturn. While it touches terrain, it sets MoveControl.isTurnOver and adds up contact time.
 * After 1.5 seconds, a player above 10% HP dies with OVER_TURNED, a non-player above 10% HP loses
 * 10% HP and respawns through Renascence, and a car at or below 10% HP dies. Leaving the terrain
 * resets both the timer and the flag.
 */
using UnityEngine;

/// <summary>
/// 挂载在车子本体上的组件,用于定义探测车与物体碰撞的逻辑
/// </summary>
public class CarBodyCollider : MonoBehaviour {
    /// <summary>
    /// 车身刚体
    /// </summary>
    private Rigidbody SelfBody;
    /// <summary>
    /// 当前组件挂载的车
    /// </summary>
    private CarBase SelfCar;
    /// <summary>
    /// 是否正在碰撞
    /// </summary>
    private bool IsCollisioning;
    /// <summary>
    /// 碰撞时间计数,小心滴检查是否碰触到地面
    /// </summary>
    private float CollisionCountTime;
    /// <summary>
    /// 碰撞速度等于该速度时，车辆倾覆
    /// </summary>
    public float BombSpeedLimit = 0.4f;

    void Awake()
    {
        // The Rigidbody and CarBase are expected on the same object; CarBase._AddBodyCollider
        // attaches this component and sets BombSpeedLimit.
        SelfBody = GetComponent<Rigidbody>();
        SelfCar = GetComponent<CarBase>();
        IsCollisioning = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (SelfBody == null)
        {
            return;
        }
        if (ColliderWithTerrain(collision.gameObject))
        {
            if (SelfBody.velocity.magnitude > BombSpeedLimit)
            {
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            // OnCollisionStay runs each physics step for each terrain collider in contact, so this
            // sums fixed steps; with 0.02-second steps and one collider, the limit is passed after
            // about 76 steps.
            CollisionCountTime += Time.deltaTime;
            float check_time = 1.5f;
            if (SelfCar.GetCarControlType() == DefineEnum.CarControlType.Participant)
            {
                check_time = 1.5f;
            }
            SelfCar.GetMoveControl().isTurnOver = true;
            if (CollisionCountTime > check_time)
            {
                if (SelfCar.GetHPPercent() > 0.1f)
                {
                    if (SelfCar.GetCarControlType() == DefineEnum.CarControlType.Player)
                    {
                        SelfCar.ToDie(0, DeathReason.OVER_TURNED);
                    }
                    else
                    {
                        SelfCar.AddHp(-0.1f, true);
                        SelfCar.Renascence();
                    }
                }
                else
                {
                    SelfCar.ToDie();
                }
                // The timer restarts after each handling, so a car that stays on the terrain is
                // handled again every 1.5 seconds.
                CollisionCountTime = 0;
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Only leaving the terrain ends the overturn contact; leaving a car or a prop does not.
        if (!ColliderWithTerrain(collision.gameObject))
        {
            return;
        }
        IsCollisioning = false;
        CollisionCountTime = 0;
        SelfCar.GetMoveControl().isTurnOver = false;
    }
    /// <summary>
    /// 判断自身碰撞的物体是否是地面
    /// </summary>
    /// <param name="Selfobj">目标物体</param>
    /// <returns></returns>
    private bool ColliderWithTerrain(GameObject Selfobj)
    {
        return (Selfobj.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName));
    }
}
