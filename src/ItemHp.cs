/*
 * Heals Content scaled by 1 plus hpRecover, e.g. 20 with 0.2 gives 24.
 */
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
        car.AddHp(Content * (1 + car.GetConfig().hpRecover), true);
        SetItemAnimator(car, "HP");
    }
}
