/*
 * Grants one randomly chosen skill from SkillArray.
 */
using UnityEngine;
/// <summary>
/// 随机技能道具
/// </summary>
public class ItemRandom : ItemBase
{
    public string[] SkillArray;

    /// <summary>
    /// 子弹
    /// </summary>
    public GameObject FollowBullet;
    /// <summary>
    /// 飞机
    /// </summary>
    public GameObject PlaneEffect;


    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        //随机加个鈑,飞弹,地雷,箱子
        if (SkillArray.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so every entry has equal
            // odds; an empty array grants nothing.
            int rn = UnityEngine.Random.Range(0, SkillArray.Length);
            CInstance<BattleSkillManager>.GetInstance().AddSkill(SkillArray[rn], 1);
        }
    }
}
