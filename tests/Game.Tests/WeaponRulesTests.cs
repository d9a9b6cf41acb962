using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the weapons, called in this process: the bomb skill's run through its colliders
/// and the air strike's gun, set up and fired with a direction of its own.
/// </summary>
public class WeaponRulesTests
{
    /// <summary>
    /// A bomb skill fired again before its run through the colliders is over starts that run anew:
    /// each collider is woken in turn and the run ends without an error.
    /// </summary>
    [Fact]
    public void BombSkillFiredAgainMidRunStartsItsRunAnew()
    {
        InProcessGame.NewRun(false);
        List<string> errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                errors.Add(text);
            }
        };
        GameObject weaponObj = new GameObject("skill");
        Transform model = new GameObject("Model").transform;
        model.parent = weaponObj.transform;
        new GameObject("FirePos").transform.parent = model;
        WeaponSkillOfBomb weapon = weaponObj.AddComponent<WeaponSkillOfBomb>();
        weapon.SkillModel = new GameObject("SkillModel");
        weapon.SkillModel.transform.parent = weaponObj.transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject bombObj = new GameObject("bomb" + i);
            bombObj.transform.parent = weaponObj.transform;
            SkillCollider bomb = bombObj.AddComponent<SkillCollider>();
            bomb.selfWeapon = weapon;
            bomb.selfCollider = bombObj.AddComponent<BoxCollider>();
            bomb.CanAttackTimes = 1;
        }
        weapon.SetConfig(new WeaponCreate.WeaponConfig { Frequency = 0.5f, OnceCount = 1 });

        Application.logMessageReceived += onLog;
        try
        {
            weapon.ChangeFire(true);
            InProcessGame.Run("wait 0.25");
            weapon.ChangeFire(true);
            InProcessGame.Run("wait 0.6");
            Assert.True(weaponObj.transform.Find("bomb1").gameObject.activeSelf);
            InProcessGame.Run("wait 1");
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }

        Assert.Empty(errors);
    }

    /// <summary>
    /// The air strike's gun drops its bombs along the -45 degree direction it is given (forward and
    /// down), not along the bomb's own straight-down angle.
    /// </summary>
    [Fact]
    public void AirStrikeGunFiresAlongTheDirectionItIsGiven()
    {
        InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);

        BattleSkillManager.GetInstance().UseSkillForce(DefineEnum.CarControlType.Player);
        EngineLoop.RunFrame();
        Rigidbody bomb = GameObject.Find("GameScene/EffectLayer/Bomb01(Clone)").GetComponent<Rigidbody>();

        Assert.True(bomb.velocity.y < 0);
        Assert.Equal(-bomb.velocity.y, bomb.velocity.x, 3);
    }
}
