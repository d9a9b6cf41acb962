/*
 * A collectible that, for the ruby type, adds one to the battle's ruby count once and reports the
 * new total.
 */
using UnityEngine;
/// <summary>
/// 收集道具
/// </summary>
public class ItemCollection : ItemBase
{
    [Header("收集物类型")]
    public ItemCollectionType type;


    /// <summary>
    /// Static, so one listener serves every collectible; when it is null, no one is notified.
    /// </summary>
    public static CarBase.ChangeKillNum ChangeRubyNum;

    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);

        // HadUse keeps a repeat trigger before the next ResetData from counting twice.
        if (!HadUse)
        {
            switch (type)
            {
                case ItemCollectionType.ruby:
                    CInstance<BattleFieldManager>.GetInstance().GetClearingData().RubyCount++;
                    if (ChangeRubyNum != null)
                    {
                        ChangeRubyNum.Invoke(CInstance<BattleFieldManager>.GetInstance().GetClearingData().RubyCount);
                    }
                    break;


                default:
                    break;
            }
            HadUse = true;
        }
    }
}
