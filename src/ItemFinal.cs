/*
 * The finish-line pickup: the first touch marks arrival, stores the current game time and then
 * calls the completion condition, so that callback sees both values.
 */
using UnityEngine;
/// <summary>
/// 终点道具
/// </summary>
public class ItemFinal : ItemBase
{
    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        if (!HadUse)
        {
            CInstance<BattleFieldManager>.GetInstance().GetClearingData().isArrive = true;
			CInstance<BattleFieldManager>.GetInstance().GetClearingData().ArriveTime = CInstance<BattleFieldManager>.GetInstance().MainUI.CurrentGemeTime;
            HadUse = true;
			CInstance<BattleFieldManager>.GetInstance().CompleteCondition.Callback_ArriveTheEnd();
        }
    }
}
