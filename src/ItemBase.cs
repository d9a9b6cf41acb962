/*
 * Base for pickups that bob in place and act when the player's car touches them. Awake checks a
 * per-class spawn cap kept in ItemManager, then Begin caches the child sprite, raises sort orders,
 * resets state and lets subclasses snap into place. On a trigger from the player layer, the
 * subclass's ItemFeature runs first, then the sound plays, then _Destroy spawns a pooled destroy
 * effect and returns the item to the PrefabRetrieveManager pool. ResetData readies a pooled item
 * for reuse.
 */
using UnityEngine;

/// <summary>
/// 道具基类
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class ItemBase : MonoBehaviour
{
    #region Public Params
    public GameObject DestroyEffect;
    public GameObject TargetEffect;
    public AudioClip ColliderSound;
    [Header("最大刷出数量")]
    public int MaxCreateCount;
    [Header("碰撞消失")]
    public bool CanDestroyByCollided = true;
    /// <summary>
    /// 浮动范围
    /// </summary>
    public Vector2 FloatingDistance = new Vector2(-0.2f, 0.2f);
    /// <summary>
    /// 浮动速度
    /// </summary>
    public float FloatingSpeed = 0.7f;
    #endregion
    #region Private Params
    protected Transform SelfSpr;
    protected  bool HadUse = false;
    /// <summary>
    /// 浮动方向
    /// </summary>
    float FloatDirection = 1;
    Vector3 ChangePosTemp = Vector3.zero;
    #endregion

    /// <summary>
    /// Found lazily under the main UI and hidden on first lookup, so the pickup reminder appears
    /// only once SetItemAnimator shows it.
    /// </summary>
    Transform itemFly
    {
        get
        {
            if (_itemFly == null)
            {
                _itemFly = CInstance<GameManager>.GetInstance().uiMain.transform.Find("BattleRemindUI");
                if (_itemFly)
                {
                    _itemFly.gameObject.SetActive(false);
                }
            }
            return _itemFly;
        }
    }

    Transform _itemFly = null;
    Animator itemAnimator = null;
    /// <summary>
    /// 本地坐标系坐标
    /// </summary>
    Vector3 localPosition;
    Vector3 SprPosition;
    void Awake()
    {
        // The cap is counted under the runtime class name, so each subclass such as ItemHp has its
        // own tally; a cap of 0 or less means unlimited.
        if (MaxCreateCount > 0)
        {
            string itemClassName = GetType().Name;
            bool isCanCreate = CInstance<ItemManager>.GetInstance().CheackCount(itemClassName, MaxCreateCount);
            if (isCanCreate)
            {
                Begin();
                CInstance<ItemManager>.GetInstance().Add(itemClassName);
            }
            else
            {
                // Once the cap is reached, for example on a second spawn when MaxCreateCount is 1,
                // the new object is destroyed instead of started.
                Destroy(gameObject);
                Debug.Log("变身道具已刷出，删除变身道具");
            }
        }
        else
        {
            Begin();
        }
    }

    void Begin()
    {
        if (SelfSpr == null)
        {
            // Only the first child SpriteRenderer serves as the floating sprite; its start
            // position is stored so ResetData can put it back there.
            SelfSpr = GetComponentInChildren<SpriteRenderer>().transform;
        }
        if (SelfSpr != null)
        {
            SprPosition = SelfSpr.transform.localPosition;
        }

        localPosition = transform.localPosition;
        itemAnimator = null;

        // The offset is added on top of each renderer's current order.
        _InitZorder();

        ResetData();

        // Runs last so subclasses such as ItemBomb move the item only after its position has been
        // recorded.
        _correctPosition();

    }

    void Update()
    {
        _Floating();
    }

    protected virtual void _correctPosition()
    {
    }

    public void SetItemAnimator(CarBase car, string itemName)
    {

        // The car's world position goes through the battle camera to screen space and back out
        // through the UI camera, so the reminder appears over the car on the UI.
        Vector3 screenPos = CInstance<BattleFieldManager>.GetInstance().MainCamera.SelfCamera.WorldToScreenPoint(car.transform.position);
        screenPos.z = 0;
        Vector3 curTarget = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
        itemFly.position = curTarget;
        itemFly.gameObject.SetActive(true);

        // Only "HP" shows the HP panel; every other name, including the "Power" and "N2O" that
        // other items pass, shows the N2O panel.
        if (itemName == "HP")
        {
            itemFly.Find("RemindUIPanel/HP").gameObject.SetActive(true);
            itemFly.Find("RemindUIPanel/N2O").gameObject.SetActive(false);
            itemAnimator = itemFly.Find("RemindUIPanel/HP/Pic_HP").GetComponent<Animator>();
        }
        else
        {
            if (itemName == "Power")
            {
                itemFly.Find("RemindUIPanel/HP").gameObject.SetActive(false);
                itemFly.Find("RemindUIPanel/N2O").gameObject.SetActive(true);
                itemAnimator = itemFly.Find("RemindUIPanel/N2O/Pic_N2O").GetComponent<Animator>();
            }
            else
            {
                itemFly.Find("RemindUIPanel/HP").gameObject.SetActive(false);
                itemFly.Find("RemindUIPanel/N2O").gameObject.SetActive(true);
                itemAnimator = itemFly.Find("RemindUIPanel/N2O/Pic_N2O").GetComponent<Animator>();
            }

        }
        if (itemAnimator != null)
        {
            itemAnimator.SetTrigger("run");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // GetComponentInParent lets a hit on any child collider of the car find its CarBase.
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.PlayerLayerName))
        {//通知用户使用了该道具
            ItemFeature(other.gameObject.GetComponentInParent<CarBase>());
            if (ColliderSound)
            {
                CInstance<BattleFieldManager>.GetInstance().PlaySound(ColliderSound);
            }
            // Runs after ItemFeature, so subclass effects act before the item goes back to the
            // pool.
            _Destroy();
        }
    }

    void _Destroy()
    {

        if (DestroyEffect)
        {
            // A pooled copy is looked up by the prefab's name; only a fresh instance is parented
            // under the effect layer.
            GameObject destroyEffectObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(DestroyEffect.name);
            if (destroyEffectObj == null)
            {
                destroyEffectObj = GameObject.Instantiate(DestroyEffect);
                destroyEffectObj.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();
            }
            destroyEffectObj.transform.position = transform.position;
            // Adding a DestroyByTime when none is present means the effect always returns itself
            // to the pool, after 2 s by default.
            DestroyByTime d = destroyEffectObj.GetComponent<DestroyByTime>();
            if (d)
            {
                destroyEffectObj.GetComponent<DestroyByTime>().Play();
            }
            else
            {
                destroyEffectObj.AddComponent<DestroyByTime>().Play();
            }
        }
        // With CanDestroyByCollided off the item stays in the scene and can be triggered again, so
        // one-shot subclasses rely on HadUse.
        if (CanDestroyByCollided)
        {
            CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
        }
        

    }

    void _Floating()
    {
        if (SelfSpr == null)
        {
            return;
        }
        if (FloatingSpeed == 0)
        {
            return;
        }

        // The sprite moves in y between FloatingDistance.x and FloatingDistance.y and reverses
        // once it passes a bound; e.g. at speed 0.7 and 0.02 s frames it moves 0.014 per frame and
        // takes about 15 frames to go from 0 to 0.2.
        if (FloatDirection > 0)
        {
            if (SelfSpr.localPosition.y < FloatingDistance.y)
            {
                // Only the y of ChangePosTemp ever changes, so the sprite's local x and z stay 0
                // while it floats.
                ChangePosTemp.y += FloatingSpeed * FloatDirection * Time.deltaTime;
                SelfSpr.localPosition = ChangePosTemp;
            }
            else
            {
                FloatDirection = -1;
            }
        }
        else
        {
            if (SelfSpr.localPosition.y > FloatingDistance.x)
            {
                ChangePosTemp.y += FloatingSpeed * FloatDirection * Time.deltaTime;
                SelfSpr.localPosition = ChangePosTemp;
            }
            else
            {
                FloatDirection = 1;
            }
        }
    }


    protected virtual void ItemFeature(CarBase car)
    {

        if (TargetEffect)
        {
            GameObject effObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(TargetEffect.name);
            // A pooled effect keeps whatever parent it already had; only a new instance is
            // attached to the car's effect control at zero local offset.
            if (effObj == null)
            {
                effObj = GameObject.Instantiate(TargetEffect);
                Transform effectControlTrans = car.GetEffectControl().transform;
                effObj.transform.parent = effectControlTrans;
                effObj.transform.localPosition = Vector3.zero;
                effObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            DestroyByTime d = effObj.GetComponent<DestroyByTime>();
            if (d)
            {
                effObj.GetComponent<DestroyByTime>().Play();
            }
            else
            {
                effObj.AddComponent<DestroyByTime>().Play();
            }
        }
    }

    void _InitZorder()
    {
        SpriteRenderer[] childrenRenderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < childrenRenderers.Length; i++)
        {
            // Adds the item layer offset to each renderer's own order, keeping the children's
            // order relative to each other.
            childrenRenderers[i].sortingOrder = (int)DefineEnum.DisplayZorder.Item + childrenRenderers[i].sortingOrder;
        }
    }

    public void ResetData()
    {
        //获取全局道具Count数，判断是否超过命中率
        if (MaxCreateCount > 0)
        {
            string itemClassName = GetType().Name;
            bool isCanCreate = CInstance<ItemManager>.GetInstance().CheackCount(itemClassName, MaxCreateCount);
            // With the cap reached the item is left as it is, neither repositioned nor
            // reactivated.
            if (!isCanCreate)
            {
                return;
            }
        }


        SelfSpr.localPosition = SprPosition;

        FloatDirection = 1;
        ChangePosTemp = Vector3.zero;
        // Clearing HadUse lets one-shot subclasses such as ItemFinal and ItemCollection fire again
        // after reuse.
        HadUse = false;

        gameObject.SetActive(true);
    }
}
