/*
 * Keeps, per item class name, how many pickups have been spawned so ItemBase can enforce
 * MaxCreateCount, and holds the gold and score bonuses for the battle. Clear empties the counts
 * and sets both bonuses to -1, which SetAddition treats as unset.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemManager : CInstance<ItemManager>
{
    Dictionary<string, int> _createCountDic;
    Dictionary<string, int> createCountDic
    {
        get
        {
            if (_createCountDic == null)
            {
                _createCountDic = new Dictionary<string, int>();
            }
            return _createCountDic;
        }
    }

    private float _goldAddition;
    private float _scoreAddition;

    public float goldAddition
    {
        get { return _goldAddition;}
    }
    public float scoreAddition
    {
        get { return _scoreAddition; }
    }

    public void Clear()
    {
        createCountDic.Clear();
        _goldAddition = -1;
        _scoreAddition = -1;
    }

    /// <summary>
    /// The first Add for a name stores 1 and each later Add adds one.
    /// </summary>
    public void Add(string itemName)
    {
        if (createCountDic.ContainsKey(itemName))
        {
            createCountDic[itemName]++;
        }
        else
        {
            createCountDic.Add(itemName, 1);
        }
    }
    /// <summary>
    /// 判断是否超过最大次数
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="MaxCount"></param>
    /// <returns>true :没超过   false:超过</returns>
    public bool CheackCount(string itemName, int maxCount)
    {
        // True while fewer than maxCount have been added, and for names never added; e.g. with
        // maxCount 1, the answer turns false after one Add.
        if (createCountDic.ContainsKey(itemName))
        {
            return (createCountDic[itemName] < maxCount);
        }
        else
        {
            return true;
        }
    }

    public void SetAddition(float gold, float score)
    {
        // Each bonus is taken only while it is still -1, so the first call after Clear wins and
        // later calls change nothing.
        if (_goldAddition == -1)
        {
            _goldAddition = gold;
        }
        if (_scoreAddition == -1)
        {
            _scoreAddition = score;
        }
    }
}
