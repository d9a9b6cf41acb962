/*
 * Adds Content nitrogen to the car and plays the N2O pickup reminder.
 */
using UnityEngine;
/// <summary>
/// 氮气
/// </summary>
public class ItemNitrogen : ItemBase
{
    public float Content;

    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        car.AddNitrogen(Content, true);

        SetItemAnimator(car, "N2O");

    }
}
