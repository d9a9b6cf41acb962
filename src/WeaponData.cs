/*
 * Turns Mountig records held by DataManager into WeaponDataConfig objects. The constructor keeps
 * DataManager's dictionary. GetWeaponById converts one record per call into a new object, or
 * returns null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

//配置武器数据结构
public class WeaponDataConfig {
    public string PrefabPath;   //武器预设
    public int BulletStorage;   //弹药容量
    public float Frequency; //序列弹 发射频率
    public int OnceCount;   //一次发射子弹数量
    public int SlotIndex;       //槽位类型
    public float Attack;    //攻击力
    public WeaponDataConfig(){}
}

public class WeaponData
{
    Dictionary<int, Mountig> MountingDict;
    public WeaponData()
    {
        MountingDict = CInstance<DataManager>.GetInstance().read.MountingDict;
    }
    public WeaponDataConfig GetWeaponById(int id)
    {
        Mountig temp = null;
        if (MountingDict.ContainsKey(id))
        {
            temp = MountingDict[id];
        }

        if (temp != null)
        {
            // Frequency is attackFrequency over 1000, so 250 gives 0.25. Attack comes not from the
            // record but from DataManager's GetCarIdByState().Weapon value.
            return new WeaponDataConfig()
            {
                Frequency = temp.attackFrequency / 1000f,
                PrefabPath = temp.prefabPath,
                SlotIndex = temp.type,
                BulletStorage = temp.ammunition,
                OnceCount = temp.OnceCount,
                Attack = CInstance<DataManager>.GetInstance().GetCarIdByState().Weapon.GetValue()
            };
        }
        return null;
    }
}
