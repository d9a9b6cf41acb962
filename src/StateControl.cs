/*
 * Holds a car's current movement state and plays named animator triggers. ChangeState ignores
 * requests for the state already held, and otherwise only stores the new one; the per-state cases
 * here take no action. Init sets the state to Move and caches the first Animator under the car,
 * and PlayAnimation needs that Animator to run.
 */
using UnityEngine;

public class StateControl : MonoBehaviour {

	public DefineEnum.PlayerState CurrentState;
	private CarBase SelfCar;
	private Animator SelfAni;


	void Update () {
		_CheckStateChange();
	}

	private CarBase _GetCar(){
		if (SelfCar == null) {
			SelfCar = GetComponent<CarBase> ();
		}
		return SelfCar;
	}

	public void ChangeState(DefineEnum.PlayerState state){

		// Repeated requests, such as one from every terrain contact, leave the state unchanged.
		if (state == CurrentState) {
			return;
		}

		switch (state) {
		case DefineEnum.PlayerState.StandBy:
			break;
		case DefineEnum.PlayerState.Move:
			break;
		case DefineEnum.PlayerState.Roll:
			break;
		case DefineEnum.PlayerState.Fall:
			break;
		
		}
		CurrentState = state;
	}

	private void _CheckStateChange(){

		switch (CurrentState) {
		case DefineEnum.PlayerState.StandBy:
			break;
		case DefineEnum.PlayerState.Move:
			break;
		case DefineEnum.PlayerState.Roll:
			break;
		case DefineEnum.PlayerState.Fall:
			break;
		}

	}

	public DefineEnum.PlayerState GetState(){
		return CurrentState;
	}

	public void Init(){
		CurrentState = DefineEnum.PlayerState.Move;
		SelfAni = GetComponentInChildren<Animator> ();
	}

	public void PlayAnimation(DefineEnum.AnimatorStateType StateType){
		if (SelfAni == null) {
			return;
		}

		string name = string.Empty;

		// Each animation type maps to a fixed trigger name that the Animator must define.
		switch(StateType){
		case DefineEnum.AnimatorStateType.Attack1:
			name = "Attack01";
			break;
		case DefineEnum.AnimatorStateType.Attack2:
			name = "Attack02";
			break;
		case DefineEnum.AnimatorStateType.Attack3:
			name = "Attack03";
			break;
		case DefineEnum.AnimatorStateType.Hurt:
			name = "Hurt";
			break;
		case DefineEnum.AnimatorStateType.Run:
			name = "Run";
			break;
		case DefineEnum.AnimatorStateType.Dead:
			name = "Dead";
			break;
		}

		SelfAni.SetTrigger (name);
	}
}
