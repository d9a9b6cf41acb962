using UnityEngine;
/// <summary>
/// 增加血量
/// </summary>
public class ItemHp : ItemBase
{
    public float Content;

    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        // Role hpRecover scales each pickup. Example: Content 20 with hpRecover 0.1 heals 22.
        float content_ = Content * (1 + car.GetConfig().hpRecover);
        car.AddHp(content_, true);
        SetItemAnimator(car, "HP");
    }
}
