/*
 * Adds Content to the car's score, truncated to int, so 2.9 adds 2.
 */
using UnityEngine;
/// <summary>
/// 金币道具
/// </summary>
public class ItemGold : ItemBase
{
    public float Content;   

    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        car.AddScore((int)Content);
    }
}
