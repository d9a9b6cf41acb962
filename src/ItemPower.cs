/*
 * Adds Content power; passing "Power" to SetItemAnimator shows the N2O reminder panel.
 */
using UnityEngine;
/// <summary>
/// 能量道具
/// </summary>
public class ItemPower : ItemBase
{
    public float Content;

    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        car.AddPower(Content);
        SetItemAnimator(car, "Power");
    }
}
