/*
 * A weapon that fires from Start on at the inspector frequency. Setting IsFire directly leaves
 * CacheBulletCount at −1, so firing never ends by count.
 */
using UnityEngine;

public class WeaponAuto : WeaponBase {

	[Header("自动发射频率")]
	public float AuotoAttackFrequency;
	protected float _currentAttack;

    protected override void Start () {
		base.Start ();
		IsFire = true;
	}

	protected override void Update () {
		base.Update ();
	}

	protected override void _CheackIsInit() {
		base._CheackIsInit ();
		_currentAttack = Config.Attack;
		Config.Frequency = AuotoAttackFrequency;
	}
}
