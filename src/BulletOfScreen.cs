/*
 * Moves a projectile in a straight line along its right axis at Speed units per second, without
 * physics forces. Init places it at the given x and y with z 0, plays every child particle system
 * and creates the aiming marker once. Each frame it advances and moves the marker to the terrain
 * point ahead. Touching a player or player-head layer places the explosion effect, hands the
 * object to PrefabRetrieveManager and subtracts Attack from the car; terrain gives only the effect
 * and the hand-off.
 */
using UnityEngine;

public class BulletOfScreen : MonoBehaviour 
{
    public GameObject BombObj;
    public AudioClip FireSound;


    /// <summary>
    /// Units per second along the bullet's right axis.
    /// </summary>
    public float Speed = 10;
    /// <summary>
    /// Hp subtracted from a car on a player or player-head hit.
    /// </summary>
    public float Attack = 100;

    public GameObject GunsightPrefab;
    private GameObject GunsightObj;
    public bool IsShakeScreen = false;
	// Update is called once per frame
	void Update () {
        _MoveUpdate();
        _GunsightUpdate();
	}



    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        //伤平玩家
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.PlayerLayerName) || other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.PlayerHeadName))
        {

            _AddBombEffect();
            _ToDestroy();
            //造成伤害

            other.gameObject.GetComponentInParent<CarBase>().AddHp(-Attack);


        }
        //碰到地板
        else if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            _AddBombEffect();
            _ToDestroy();
        }

    }


    /// <summary>
    /// 移动
    /// </summary>
    private void _MoveUpdate()
    {
        // Scaled by deltaTime, so Speed 10 covers 10 units per second at any frame rate.
        Vector3 move = transform.right * Speed * Time.deltaTime;
        this.transform.localPosition = transform.localPosition + move;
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

        // Reuses a pooled effect by the prefab's name; only a new instance is parented to the
        // effect layer and given a 1 second DestroyByTime.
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
    /// 销毁对象
    /// </summary>
    private void _ToDestroy()
    {
        //修改为回收

        CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
    }

    private void _CreateGunsight()
    {
        if (GunsightPrefab && GunsightObj == null)
        {
            GunsightObj = GameObject.Instantiate(GunsightPrefab);
            // Parented to the bullet so it travels with it; _GunsightUpdate then moves it onto the
            // terrain point.
            GunsightObj.transform.parent = transform;
        }

    }

    /// <summary>
    /// 火星瞄准仪
    /// </summary>
    private void _GunsightUpdate()
    {
        if (GunsightObj == null)
        {
            return;
        }

        RaycastHit hit;
        // A 40-unit ray against terrain only: a hit 5 units ahead places the marker there at scale
        // 1 + 5/5 = 2.
        bool isCol = Physics.Raycast(transform.position, transform.right, out hit, 40, LayerMask.GetMask(new string[] { DefineLayerName.TerrainLayerName }));
        if (isCol)
        {
            GunsightObj.transform.position = hit.point;
            GunsightObj.transform.localScale = new Vector3(1, 1, 1) * (1 + Vector3.Distance(transform.position, hit.point) / 5f);
        }
        else
        {
            // Without a hit the marker goes to the world origin.
            GunsightObj.transform.position = Vector3.zero;
        }

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(float PosX, float PosY)
    {
        transform.position = new Vector3(PosX, PosY, 0);

        // Plays every child particle system each time Init is called.
        ParticleSystem[] ps = this.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i ++)
        {
            ps[i].Play();
        }
        _CreateGunsight();
    }
}
