/*
 * A skill weapon that shows SkillModel while firing and switches off after Duration seconds.
 * Damage comes from child SkillColliders, which call ColliedBack to take Config.Attack from a
 * car's hp. Its Update replaces the base one, so no bullet firing runs from it, and with an empty
 * Start it gets a config only through SetConfig.
 */
using UnityEngine;
public class WeaponSkill : WeaponBase {
    [Header("技能组件")]
    public GameObject SkillModel;

    [Header("持续时间")]
    [TooltipAttribute("用于激光等持续造成伤害型技能，炸弹等瞬间技能由本身频率和子节点所存在的skillcollider决定")]
    public float Duration;

    protected SkillCollider[] collider;
    private float _lifeTimeCount;

    protected override void Start () {

    }

    protected override void Update()
    {
        if(IsFire) {
            _lifeTimeCount += Time.deltaTime;
            if(_lifeTimeCount>Duration) {
                ChangeFire(false,1);
            }
        }
    }

    public override void SetConfig(WeaponCreate.WeaponConfig config)
    {
        base.SetConfig(config);

        collider = GetComponentsInChildren<SkillCollider>();
        // The colliders are reset first, and then the skill starts switched off.
        Begin();

        ChangeFire(false,1);
    }

    protected virtual void Begin() {
        for(int i = 0; i < collider.Length; i++) {
            collider[i].Reset();
        }
    }

    public override void ChangeFire(bool state, int direction = 1)
    {
        IsFire = state;

        SkillModel.SetActive(state);

        _lifeTimeCount = 0;
    }

    public void ColliedBack(CarBase car) {
        car.AddHp(-Config.Attack, false);
    }
}
