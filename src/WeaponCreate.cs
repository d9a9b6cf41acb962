/*
 * Builds and tracks the weapons mounted on a car. Slots are the children WeaponSlot01,
 * WeaponSlot02 and so on. AddWeapon loads a weapon's data by id, instantiates its prefab in the
 * matching slot, gives it a config and records it. _Init runs once on first need, so AddWeapon
 * works before Start, and Start then adds any child weapons not yet listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponCreate : MonoBehaviour {

	private List<Transform> WeaponSlotList;
	private List<WeaponBase> WeaponList;
	public class WeaponConfig
	{
		public GameObject WeaponPrefab;
		public float Frequency;
		public int BulletStorage;
		public Vector3 FireRadian;
		public int SlotIndex;
		public int OnceCount;

		public float Attack;
	}

	//是否实例化过
	private bool IsExit = false;

	void Start() {
        if(!IsExit)
        {
            _Init();
        }
		//IsSuperWeapon可能会变化
		WeaponBase[] weaponBases = gameObject.GetComponentsInChildren<WeaponBase>();
		for(int i = 0; i < weaponBases.Length; ++i)
		{
			// Weapons that AddWeapon put in before Start are listed already.
			if(!WeaponList.Contains(weaponBases[i]))
			{
				WeaponList.Add(weaponBases[i]);
			}
		}
	}

    private void _GetAllWeaponSlot()
    {
        WeaponSlotList = new List<Transform>();
        int index = 1;
        bool isFind = true;
        while (isFind)
        {
            // Names use two digits, so index 1 gives WeaponSlot01. The search stops at the first
            // missing number, so slots 01, 02 and 04 yield two entries.
            Transform tran = transform.FindChild("WeaponSlot" + index.ToString("00"));
            if (tran != null)
            {
                WeaponSlotList.Add(tran);
                ++index;
            }
            else
            {
                isFind = false;
            }
        }
    }

    private Transform _GetSlotByIndex(int index)
    {
        if (index < WeaponSlotList.Count)
        {
            return WeaponSlotList[index];
        }
        // A null slot leaves the new weapon at the scene root.
        return null;
    }

    private void _Init()
    {
        _GetAllWeaponSlot();
        
        WeaponList = new List<WeaponBase>();
        IsExit = true;
    }

    public void AddWeapon(int weaponId, bool endlessBullet = false)
    {
        if (!IsExit)
        {
            _Init();
        }

        WeaponDataConfig dataConfig = NativeDataOfBattle.GetInstance().Weapondata.GetWeaponById(weaponId);
        UnityEngine.Object obj = AssetTool.LoadByPath(dataConfig.PrefabPath);

        if(obj == null)
        {
            return;
        }

        GameObject tempWeapon = Instantiate(obj) as GameObject;
        // SlotIndex is counted from MountingType.TYPE_WEPON1, so a SlotIndex equal to it picks
        // WeaponSlot01.
        tempWeapon.transform.parent = _GetSlotByIndex(dataConfig.SlotIndex - MountingType.TYPE_WEPON1);
        tempWeapon.transform.localPosition =Vector3.zero;

        WeaponBase weaponBase = tempWeapon.GetComponent<WeaponBase>();
        WeaponConfig weaponConfig = new WeaponConfig();
        weaponConfig.Frequency = dataConfig.Frequency;
        if (endlessBullet)
        {
            // WeaponBase reads a storage of 0 as an unlimited magazine.
            weaponConfig.BulletStorage = 0;
        }
        else
        {
            weaponConfig.BulletStorage = dataConfig.BulletStorage;
        }
        weaponConfig.OnceCount = dataConfig.OnceCount;
        weaponConfig.Attack = dataConfig.Attack;

        weaponBase.SetConfig(weaponConfig);

        WeaponList.Add(weaponBase);
    }
}
