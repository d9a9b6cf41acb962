/*
 * Holds the one battle item the player carries and spends it. AddSkill looks up the item's config
 * and sets the charge count and UI; UseSkill picks the effect by config id and decrements the
 * charges; UseSkillForce fires a plane strike without using a charge. The effects share prefabs
 * loaded by LoadSkillPrefabs and take pooled instances from PrefabRetrieveManager before
 * instantiating new ones. CurrentSkill, set by AddSkill, supplies the value, frequency, count and
 * duration the effect methods read, so it must be set before UseSkill or the follow-bullet
 * coroutine runs.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class BattleSkillManager : CInstance<BattleSkillManager>
{ 
    SkillConfig CurrentSkill;

    GameObject FollowBullet;
    GameObject PlaneEffect;
    GameObject PlaneByParticipantEffect;
    GameObject InvincibleEffect;
    AudioClip InvincibleAudio;

    bool _hasSkill;
    public bool HasSkill
    {
        get
        {
            return _hasSkill;
        }
        set
        {
            _hasSkill = value;
        }
    }

    /// <summary>
    /// Remaining charges; UseSkill clears the held item when this reaches zero or below.
    /// </summary>
    public int SkillNumber;

    public void LoadSkillPrefabs()
    {
		// Each load callback fills one prefab field; until it runs the field stays null, and the
		// effect methods read these fields directly.
		AssetTool.Instance.Load("Prefabs/Players/Weapon/Bullet/FollowBullet01", (Object go) => {
            FollowBullet = go as GameObject;
		});

		AssetTool.Instance.Load("Prefabs/Item/Item_Plane", (Object go) => {
            PlaneEffect = go as GameObject;
		});

		AssetTool.Instance.Load("Prefabs/Item/Item_PlaneByParticipant", (Object go) => {
            PlaneByParticipantEffect = go as GameObject;
		});

		AssetTool.Instance.Load("Effect/animation/car/effect_chaofuhe", (Object go) => {
            InvincibleEffect = go as GameObject;
		});

		AssetTool.Instance.Load("Prefabs/Audio/Sound/Invincible(Chaofuhe)", (Object go) => {
            InvincibleAudio = go as AudioClip;
		});

        HasSkill = false;
    }
    public void AddSkill(string id,int number = 1)
    {
        // An item already held blocks a new one, so a second pickup is ignored rather than
        // stacked.
        if (HasSkill)
            return;
        SkillConfig OneData = NativeDataOfBattle.GetInstance().Skilldata.GetSkillById(id);
        if(OneData != null)
        {
            // The characters after the first five are the item number, e.g. "Skill03".Substring(5)
            // is "03", parsed to 3.
            GameManager.GetInstance().SDKUseEquitment(int.Parse(id.Substring(5)),1);

            BattleFieldManager.GetInstance().MainUI.SetSkillIcon(OneData.Icon);
            CurrentSkill = OneData;
            HasSkill = true;
            GuideManager.GetInstance().BeginGuide(5);
            SkillNumber = number;
            UpdateUISkillNumber();
        }
        // This runs even when the id was not found; the box is hidden and its active state is then
        // set from whether an item is now held.
        if(BattleFieldManager.GetInstance().MainUI.supportBox)
        {
            BattleFieldManager.GetInstance().MainUI.supportBox.gameObject.SetActive(false);
            BattleFieldManager.GetInstance().MainUI.SetSupportBoxActive(!BattleSkillManager.GetInstance().HasSkill);
        }
    }
    void UpdateUISkillNumber()
    {
        BattleFieldManager.GetInstance().MainUI.SetUISkillNumber(SkillNumber);
    }
    public bool UseSkill()
    {
        if (!_hasSkill)
            return false;
        CarBase car = BattleFieldManager.GetInstance().PlayerCar;

        // Each id maps to one effect; an id with no branch still spends a charge below.
        if (CurrentSkill.Id == "Skill01")
        {
            _addUseHistory(itemId: 0);
            _AddPlane(car.transform.position);
        }
        else if(CurrentSkill.Id == "Skill02")
        {
            print("护腕火箭");
            _addUseHistory(itemId: 1);
            _AddInvincibleBuff(car);
        }
        else if (CurrentSkill.Id == "Skill03")
        {
            _addUseHistory(itemId: 2);
            _AddFollowBullet(car);
        }
        // Example: one charge and one use leaves 0, which clears the flag and the icon.
        SkillNumber -= 1;
        UpdateUISkillNumber();
        if (SkillNumber <= 0)
        {
            _hasSkill = false;
            BattleFieldManager.GetInstance().MainUI.SetSkillIcon(string.Empty);
        }
        return true;
    }

    /// <summary>
    /// Reports the use through SDKUseEquitment and counts uses per item id in the task data,
    /// starting a new entry at 1 on first use.
    /// </summary>
    private void _addUseHistory(int itemId)
    {
        GameManager.GetInstance().SDKUseEquitment(itemId, 1);
        var goodUses = GameData.GetInstance().TaskData.GoodUses;
        if (goodUses.ContainsKey(itemId))
        {
            goodUses[itemId]++;
        }
        else
        {
            goodUses.Add(itemId, 1);
        }
    }
    
    /// <summary>
    /// Fires a plane strike without checking or spending charges; in both cases the strike is
    /// placed at the player car, and other control types do nothing.
    /// </summary>
    public void UseSkillForce(DefineEnum.CarControlType from)
    {
        Vector3 middlePos = BattleFieldManager.GetInstance().PlayerCar.transform.position;
        if (from == DefineEnum.CarControlType.Player)
        {
            _AddPlane(middlePos);
        }
        else if (from == DefineEnum.CarControlType.Participant)
        {
            _AddPlaneByParticipant(middlePos);
        }
    }
    void _AddPlane(Vector3 middlePos)
    {
        SkillConfig plane = NativeDataOfBattle.GetInstance().Skilldata.GetSkillById("Skill01");
        if (plane != null)
        {
            GameObject go = PrefabRetrieveManager.GetInstance().GetGameObject(PlaneEffect.name);
            if (go == null)
            {
                go = Instantiate(PlaneEffect);
                go.transform.parent = BattleFieldManager.GetInstance().GetFollowCameraLayer();
            }
            // Starts 10 units left of and 7 above the car at z 0, then moves 40 units right over
            // the skill duration; a car at (5, 2) gives a path from (-5, 9) to (35, 9).
            go.transform.position = new Vector3(middlePos.x - 10, middlePos.y + 7, 0);
            go.transform.DOBlendableMoveBy(new Vector3(40, 0, 0), plane.InfluenceDuration);

            go.GetComponent<DestroyByTime>().Play();
            WeaponBase gun = go.GetComponentInChildren<WeaponBase>();
            // The gun takes the skill's value, frequency and count and fires at -45 degrees about
            // z.
            gun.SetConfigAndPlay(plane.InfluenceValue, plane.InfluenceFrequency, plane.InfluenceTimes, new Vector3(0, 0, -45));
        }
    }
    void _AddInvincibleBuff(CarBase SelfCar)
    {
        SelfCar.AddBuff(DefineEnum.AdditionTypeOfCar.Invincible, 0, CurrentSkill.InfluenceDuration);
        if (InvincibleAudio != null)
        {
            BattleFieldManager.GetInstance().PlaySound(InvincibleAudio);
        }

        GameObject go = PrefabRetrieveManager.GetInstance().GetGameObject(InvincibleEffect.name);
        if (go == null)
        {
            go = Instantiate(InvincibleEffect);
            go.transform.parent = SelfCar.GetEffectControl().transform;
            go.transform.localPosition = InvincibleEffect.transform.localPosition;
            go.transform.localRotation = InvincibleEffect.transform.localRotation;

            DestroyByTime dbt = go.AddComponent<DestroyByTime>();
            dbt.Duration = CurrentSkill.InfluenceDuration;
        }
        
        go.GetComponent<DestroyByTime>().Play();
    }
    void _AddFollowBullet(CarBase SelfCar)
    {
        // Only a prefab whose bullet type is Follow starts the shots.
        if(FollowBullet != null && FollowBullet.GetComponent<BulletBase>().GetBulletType() == DefineEnum.BulletType.Follow)
        {
            StartCoroutine(_FollowBulletStart(SelfCar));
        }
    }
    /// <summary>
    /// Creates one bullet per step, then waits the frequency in real time so a time-scale change
    /// does not alter the spacing. InfluenceTimes of 0 or less creates none. Each use counts its own
    /// shots, and the shots end once the car is gone.
    /// </summary>
    IEnumerator _FollowBulletStart(CarBase SelfCar)
    {
        int timesCount = 0;
        while (SelfCar != null && timesCount < CurrentSkill.InfluenceTimes)
        {
            _CreateFollowBullet(SelfCar);
            yield return new WaitForSecondsRealtime(CurrentSkill.InfluenceFrequency);
            timesCount += 1;
        }
    }
    void _CreateFollowBullet(CarBase SelfCar)
    {
        GameObject go = PrefabRetrieveManager.GetInstance().GetGameObject(FollowBullet.name);
        if (go == null)
        {
            go = Instantiate(FollowBullet);
            go.transform.parent = BattleFieldManager.GetInstance().GetEffectLayer();
        }
        // Spawns 1.5 units above the car with no rotation.
        go.transform.position = SelfCar.transform.position + new Vector3(0, 1.5f, 0);
        go.transform.rotation = Quaternion.Euler(Vector3.zero);

        // The bullet layer follows the owner's control type, so player and participant shots sit
        // on their own layers.
        if (SelfCar == null)
        {
            go.layer = LayerMask.NameToLayer(DefineLayerName.PlayerBulletName);
        }
        else
        {
            if (SelfCar.GetCarControlType() == DefineEnum.CarControlType.Player)
            {
                go.layer = LayerMask.NameToLayer(DefineLayerName.PlayerBulletName);

            }
            else if (SelfCar.GetCarControlType() == DefineEnum.CarControlType.Participant)
            {
                go.layer = LayerMask.NameToLayer(DefineLayerName.ParticipantBulletName);
            }
        }

        BulletBase bulletbase = go.GetComponent<BulletBase>();
        // The target is the closest car found from the owner's layer, and it is passed with the
        // skill value.
        CarBase car = BattleFieldManager.GetInstance().GetClosetTarget(SelfCar.gameObject.layer);
        bulletbase.ResetData(new Vector3(0.5f, 0.5f, 0), CurrentSkill.InfluenceValue, 1, car);
    }

    /// <summary>
    /// Same path as _AddPlane, but reads the Skill04 config and uses the participant's plane
    /// prefab.
    /// </summary>
    void _AddPlaneByParticipant(Vector3 middlePos)
    {
        SkillConfig plane = NativeDataOfBattle.GetInstance().Skilldata.GetSkillById("Skill04");
        if (plane != null)
        {
            GameObject go = PrefabRetrieveManager.GetInstance().GetGameObject(PlaneByParticipantEffect.name);
            if (go == null)
            {
                go = Instantiate(PlaneByParticipantEffect);
                go.transform.parent = BattleFieldManager.GetInstance().GetFollowCameraLayer();
            }
            go.transform.position = new Vector3(middlePos.x - 10, middlePos.y + 7, 0);
            go.transform.DOBlendableMoveBy(new Vector3(40, 0, 0), plane.InfluenceDuration);
            
            go.GetComponent<DestroyByTime>().Play();
            WeaponBase gun = go.GetComponentInChildren<WeaponBase>();
            gun.SetConfigAndPlay(plane.InfluenceValue, plane.InfluenceFrequency, plane.InfluenceTimes, new Vector3(0, 0, -45));
        }
    }

}
