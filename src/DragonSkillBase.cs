/*
 * Deals damage through a trigger collider in repeating windows. Play arms it, and the next Update
 * opens the collider for _frequency seconds. During a window, each non-player car hit loses HP
 * once. When the window ends, the collider closes, the hit list is cleared and the next window
 * opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonSkillBase : MonoBehaviour {

	[Header("伤害：基于赛车攻击力倍率")]
	public float attack = 1;

	[Header("攻击频率")]
	public float _frequency;
	float _frequencyCount;

	List<CarBase> _colliedTargets;

	Collider _collider;

	bool _openCollider;

	CarBase _selfCar;

	public void Init(CarBase car){

		_colliedTargets = new List<CarBase> ();
		_collider = GetComponent<Collider> ();
		_selfCar = car;
		Stop ();
	}

	public void Play(){
		_openCollider = true;
		_colliedTargets.Clear ();
	}

	public void Stop(){
		_changeClliderState (false);
	}

	void OnTriggerEnter(Collider other){
		_OnSomeoneCollied (other.gameObject);
	}

	void _OnSomeoneCollied(GameObject target){

		CarBase car = target.GetComponentInParent<CarBase> ();

		if(car == null){
			return;
		}

		if (car.GetCarControlType () != DefineEnum.CarControlType.Player) {
			if (_colliedTargets.Contains (car)) {
				return;
			}

			// Damage scales the owner's attack stat; attack 1.5 with a car attack of 200 removes
			// 300 HP.
			float atk = attack * _selfCar.GetConfig ().Attack;

			car.AddHp (-atk, false);

			_colliedTargets.Add (car);

		}

	}

	void _checkAttack(){



		if (_openCollider) {	// 攻击开始
			_openCollider = false;
			_changeClliderState (true);
			_frequencyCount = _frequency;

		} else {	// 攻击结束
			
			_frequencyCount -= Time.deltaTime;


			if (_frequencyCount <= 0) {
				_changeClliderState (false);
				// Re-arming here makes the next frame open a new window, so hits repeat every
				// _frequency seconds while the object is active.
				_openCollider = true;
				_colliedTargets.Clear ();
			}

		}
			
	}

	void Update(){
		_checkAttack ();
	}

	void _changeClliderState(bool open){
		_collider.enabled = open;

	}
}
