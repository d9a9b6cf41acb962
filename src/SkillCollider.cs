/*
 * Pulses a trigger collider that damages cars of TargetType through its WeaponSkill. Reset shows
 * the object and opens the collider. Each Update then closes it, waits the weapon's Frequency and
 * reopens it, counting openings. Once CanAttackTimes openings are used, it waits _SleepTimeCount
 * seconds and deactivates.
 */
using UnityEngine;
using System.Collections.Generic;
public class SkillCollider : MonoBehaviour {

    [Header("攻击目标类型")]
    public DefineEnum.CarControlType TargetType;
    [Header("控制武器")]
    public WeaponSkill selfWeapon;
    [Header("碰撞器")]
    public Collider selfCollider;

    [Header("每次激活总共可造成多少次伤害， -1为无限次")]
    public int CanAttackTimes=-1;

    private List<CarBase> targetCache;
    private float currentCDCount;
    private int _currentAttackTime;

    private bool _waitToSleep;//完成战斗后 等及其休息会
    private float _SleepTimeCount;

	// Update is called once per frame
	void Update () {
        if(_waitToSleep) {
            _SleepTimeCount -= Time.deltaTime;
            if(_SleepTimeCount <= 0) {
                Sleep();
            }
            return;
        }
	    // The collider stays enabled only until the next Update.
	    if(selfCollider.enabled) {
            _CloseColiider();
            return;
        }
        // With CanAttackTimes 3: open (1), close, cooldown, open (2), close, cooldown, open (3),
        // close, and then this check stops it.
        if(CanAttackTimes!=-1&& _currentAttackTime>=CanAttackTimes) {//当前疯狂攻击次数大于可攻击次数 完结
            _waitToSleep = true;
            return;
        }
        currentCDCount -= Time.deltaTime;
        if(currentCDCount <= 0) {
            _OpenCollider();
        }
	}



    public void Reset()
    {
        RePlay();

        _currentAttackTime = 0;
        // Opening here counts as the first of CanAttackTimes.
        _OpenCollider();

        _SleepTimeCount = 2;
    }

    void OnTriggerEnter(Collider other)
    {
        CarBase otherCar=other.gameObject.GetComponent<CarBase>();
        if (otherCar != null && otherCar.GetCarControlType() == TargetType)
        {
            if(!targetCache.Contains (otherCar)){
                selfWeapon.ColliedBack(otherCar);
            }
        }
    }


    void _OpenCollider()//开启碰撞器
    {
        // Created lazily here, before this class first enables the collider.
        if(targetCache == null) {
            targetCache = new List<CarBase>();
        }
        targetCache.Clear();
        selfCollider.enabled = true;
        _currentAttackTime++;
    }

    void _CloseColiider()//关闭碰撞器
    {
        selfCollider.enabled = false;
        currentCDCount = selfWeapon.GetConfig().Frequency;
    }

    //循环使用
    public void Sleep()
    {
        gameObject.SetActive(false);
    }

    void RePlay()
    {
        _waitToSleep = false;

        gameObject.SetActive(true);
    }
}
