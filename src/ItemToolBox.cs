/*
 * Runs the base pickup effect once on Start, against a newly constructed CarBase.
 */
using UnityEngine;
/// <summary>
/// 道具箱
/// </summary>
public class ItemToolBox : ItemBase {
    void Start()
    {
        ItemFeature(new CarBase());    
    }


    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
    }
}
