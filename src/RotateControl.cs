/*
 * Controls a car's pitch. RollUpdate spins the car about X while it is airborne, speeding the spin
 * up to a cap, and counts each full front or back turn in the battle clearing data. Touching the
 * ground, or calling StopRoll, resets the spin speed and the turn progress. Each Update,
 * BruteRotate tilts a Participant car that is not resting back toward level.
 */
using UnityEngine;

public class RotateControl : MonoBehaviour {

	public float RotateForceMax;
	public float RotateForceAddition;
	private float CurrentRotateSpeed;

	private CarBase SelfCar;
	private Rigidbody SelfRigidBody;

	private bool IsLockRotate;	// 是否锁定旋转
	private bool CanRotateByTouch;	// 是否可以受输入控制旋转

	/// <summary>
	/// Signed degrees turned in the current roll; it is cleared after each counted full turn and on
	/// StopRoll.
	/// </summary>
	float RotateCache;	//同方向旋转进度
	float LastRotationValue;

	void Update(){
		BruteRotate ();
	}


	public void Init(){
		SelfRigidBody = GetComponent<Rigidbody> ();
		IsLockRotate = false;
		CanRotateByTouch = true;
	}

	private CarBase _GetCar(){
		if (SelfCar == null) {
			SelfCar = GetComponent<CarBase> ();
		}
		return SelfCar;
	}

	public void RollUpdate(DefineEnum.RotateDirection dir){
		
		if (CurrentRotateSpeed < RotateForceMax) {
			// Spin speed rises by RotateForceAddition per second and is capped at RotateForceMax;
			// with an addition of 180 and a max of 360, the cap is reached after 2 seconds.
			CurrentRotateSpeed += Time.deltaTime * RotateForceAddition;
			if(CurrentRotateSpeed > RotateForceMax){
				CurrentRotateSpeed = RotateForceMax;
			}
		}

		if (_GetCar ().GetMoveControl ().IsBreakAwayFromTerrain) {

			// Degrees turned this frame; at 360 degrees per second and deltaTime 0.02 this is 7.2.
			float forceValve = CurrentRotateSpeed * Time.deltaTime;

			switch (dir) {
			case DefineEnum.RotateDirection.Front:
				transform.Rotate (forceValve, 0, 0);
				RotateCache += forceValve;
				break;
			case DefineEnum.RotateDirection.Back:
				transform.Rotate (-forceValve, 0, 0);
				RotateCache -= forceValve;
				break;
			}

			// One roll is counted per 360 accumulated degrees. Any extra degrees beyond 360 are
			// discarded rather than carried into the next roll.
			if (Mathf.Abs (RotateCache) >= 360) {

				if (RotateCache > 0) {
					BattleFieldManager.GetInstance ().GetClearingData ().FrontRoll ++;
				} else {
					BattleFieldManager.GetInstance ().GetClearingData ().BackRoll ++;
				}

				RotateCache = 0;
			}

		
		}else{
			StopRoll ();
		}


	}

	public void StartRoll(){
		LastRotationValue = transform.rotation.x;
		// Halves the existing spin so physics does not fight the controlled roll, and lowers the
		// car's center.
		SelfRigidBody.angularVelocity = SelfRigidBody.angularVelocity * 0.5f;
		_GetCar ().ChangeCenterToBottom (true);
	}

	public void StopRoll(){
		CurrentRotateSpeed = 0;
		RotateCache = 0;
		_GetCar ().ChangeCenterToBottom (false);
	}


	private void ChangeRotationFreeze(bool state){
		if (state) {
			SelfRigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		} else {
			// Leaves X rotation free, so the car can still pitch under physics.
			SelfRigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
		IsLockRotate = state;
	}

	public void ChangeRotateState(bool state){
		CanRotateByTouch = state;
	}

	private void BruteRotate(){

		if (_GetCar ().GetCarControlType () != DefineEnum.CarControlType.Participant) {
			return;
		}

		if (!_GetCar ().IsResting) {
			float Angle = transform.localEulerAngles.x;

			// Euler X reads 0 to 360, so the branches for negative angles are never reached; tilts
			// within 15 degrees of level are left alone, 15 to 75 and 180 to 345 step one degree a
			// frame toward level, and 75 to 90 snaps to 70.
			if (Angle < 345 && Angle > 180) {
				Angle++;
			} else if (Angle < 75 && Angle > 15) {
				Angle--;
			} else if(Angle >= 75 && Angle <= 90){
				Angle = 70;
			}else if(Angle >= -75 && Angle < -15){
				Angle++;
			}else if(Angle <= -75){
				Angle = -70;
			}else {		
				return;
			}

			// The rotation is written with Y and Z set to 0, so any yaw or roll is cleared.
			transform.localEulerAngles = new Vector3 (Angle, 0, 0);
		}
	}
}
