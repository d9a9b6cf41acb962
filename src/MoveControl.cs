/*
 * Drives a car's forward speed, boosts, jumps and ground contact. Each Update clamps backward
 * travel, applies spurt impulses, and ramps or sets x velocity by control type. SpeedLevel is the
 * value shared by these paths: nitro sets it to 1, stopping nitro sets it to 0, and buffs add to
 * it. Terrain trigger contacts fill _currentColliedTargets, which decides whether the car counts
 * as airborne and resets the jump count after a cooldown. The wheel list is built once on first
 * use and reused after that.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Security.Cryptography;
using UnityEngine;

public class MoveControl : MonoBehaviour {

	const int _JUMPCOUNTMAX = 2;
	private CarBase SelfCar;
	private Rigidbody SelfRigibody;
	private List<WheelMoveControl> Wheels;
	public float SpeedLevel;
	private bool _IsBreaking;
	private bool isSpeedUpByNitrogen;
	private bool isSpeedUpByAccelerator;
	private int ForceSpeedCount;
	private Vector3 LastVelocity;
	private bool LockMove;
	public bool isTurnOver;
	/// <summary>
	/// Counts jumps since the last reset; canJump stays true while it is below 2, so a second jump
	/// in the air is possible.
	/// </summary>
	int _jumpCount;
	/// <summary>
	/// Half-second cooldown after each jump; a terrain contact resets the count only once this
	/// reaches 0, so the contact at takeoff does not restore jumps.
	/// </summary>
	float _jumpCDCount;

	public bool canJump{
		get{
			return _jumpCount < _JUMPCOUNTMAX;
		}
	}


	private float BackingLimitX;	// 回退距离限制点
	private bool IsKeepSpurt;	// 是否持续冲刺

	public bool isUniforMotioin;

	private Animator _SlefAni;

    List<GameObject> _currentColliedTargets;

	private void Awake(){
		_currentColliedTargets = new List<GameObject> ();
		SelfRigibody = GetComponentInParent<Rigidbody> ();
		_SlefAni = GetComponentInParent<Animator> ();
		LockMove = false;
		isSpeedUpByNitrogen = false;
		isSpeedUpByAccelerator = false;
		SpeedLevel = 0;
		IsKeepSpurt = true;
		_jumpCount = 0;
	}

	void Update(){

		_UpdateBackingDistance ();
		_SpeedUpUpdate ();
		if (_jumpCDCount > 0) {
			_jumpCDCount -= Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider other){
		
		// Only terrain-layer contacts are recorded here. OnTriggerExit removes any object it sees,
		// so the list holds only terrain currently being touched.
		if (other.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.TerrainLayerName)) {
				
			StateControl sc = _GetCar().GetStateControl ();

			_GetCar ().GetMoveControl ().CheackIsChangeSpeed ();

			sc.ChangeState (DefineEnum.PlayerState.Move);
			_GetCar ().GetRotateControl ().ChangeRotateState (true);
            if (!_currentColliedTargets.Contains(other.gameObject))
            {
                _currentColliedTargets.Add(other.gameObject);
            }

			if (_jumpCDCount <= 0) {
				_jumpCount = 0;
			}
		}
	}
		
	void OnTriggerExit(Collider other){
		if (_currentColliedTargets.Contains (other.gameObject)) {
			_currentColliedTargets.Remove (other.gameObject);
		}
	}

	private CarBase _GetCar(){
		if (SelfCar == null) {
			SelfCar = GetComponentInParent<CarBase> ();
		}

		return SelfCar;
	}

	public List<WheelMoveControl> GetWheels(){
		if (Wheels == null) {
			Wheels = new List<WheelMoveControl> ();

			// Passing true also finds wheels on inactive objects, but each wheel is kept only if
			// isUsed and enabled are true at the moment the list is first built.
			WheelMoveControl[] temp = _GetCar ().GetComponentsInChildren<WheelMoveControl> (true);

			foreach (WheelMoveControl item in temp) {

				if (item.isUsed && item.enabled) {
					Wheels.Add(item);
				}

			}
		
		}


		return Wheels;
	}

	public void Break(bool b){
		List<WheelMoveControl> temp = GetWheels ();

		for(int i = 0 ; i < temp.Count; i++){
			temp [i].Break (b);
		}

	}

	public bool IsBreaking {
		get {
			return _IsBreaking;
		}
		set {
			_IsBreaking = value;
		}

	}
		

	public void CheackIsChangeSpeed(){
	}


	private void Spurt(float Level = 1){
		
		// With nitro at level 1, no impulse is given while airborne.
		if (SpeedLevel == 1 && IsBreakAwayFromTerrain) {
			return;
		}

		// Reads the cached SelfCar, which _SpeedUpUpdate has already filled through _GetCar
		// earlier in the same frame.
		Rigidbody rigid = SelfCar.GetRigidBody ();
		rigid.AddForce (SelfRigibody.transform.forward * SelfCar.GetConfig ().ImpulseForce * Level, ForceMode.Impulse);
	}

	private void _KeepSpurt(){
		
		if (!IsKeepSpurt) {
			return;
		}

		// Speed in km/h is compared with ForceBySpeed × SpeedLevel. At level 0 the threshold is 0,
		// and an absolute speed is never below it, so no spurt happens.
		if (_GetSpeedHour() < SelfCar.GetConfig ().ForceBySpeed * SpeedLevel) {

			if (_GetCar ().GetMoveControl ().IsBreaking) {
				// While braking, the impulse is reversed (Level -1).
				Spurt (-1);
			} else {
				Spurt ();
			}
		}
	}

	private void _SpeedUpUpdate(){

		if (!_GetCar().isAlive()) {
			return;
		}

		if (_GetCar ().GetCarControlType () == DefineEnum.CarControlType.Boss) {
			return;
		}

		// Uniform-motion cars skip spurts, and player cars below get a fixed x velocity instead.
		if (!isUniforMotioin) {
			_KeepSpurt ();
		}

		// 如果是加速器 并且格子减少完了 则关掉冲刺
		if (isSpeedUpByNitrogen) {
			_GetCar().GetEffectControl().SetNitorgenEffect (true);
			// Nitro ends by itself once the car's nitrogen reaches 0 percent.
			if (_GetCar ().GetNitrogenPercentage () == 0) {
				NitrogenStop ();
			}
		}

		if (_GetCar ().GetCarControlType () == DefineEnum.CarControlType.Player) {

			if (isUniforMotioin) {
				Rigidbody rigid = SelfCar.GetRigidBody ();
				rigid.velocity = new Vector3(20,rigid.velocity.y,rigid.velocity.z);
			} else {
				float maxSpeedLine = _GetCar().GetConfig().maxSpeed;
				float currentSpeed = SelfRigibody.velocity.x;
				// Each frame adds acceleration × deltaTime to x velocity. For example,
				// acceleration 30 and deltaTime 0.02 give +0.6 per frame. From 49.8 with a
				// maxSpeed of 50, the car reaches 50.4, after which the below-max check stops
				// further increases.
				float ForceMore = Time.deltaTime * _GetCar().GetConfig().acceleration;
				if(maxSpeedLine != currentSpeed){
					if(SpeedLevel > 0){
						if(currentSpeed < maxSpeedLine && !IsBreakAwayFromTerrain){
							currentSpeed += ForceMore;
							SelfRigibody.velocity = new Vector3(currentSpeed,SelfRigibody.velocity.y,SelfRigibody.velocity.z);
						}
					}else{
						// Without a speed level, x velocity eases down by the same step only while
						// it is above 100.
						if(currentSpeed > 100f){
							currentSpeed -= ForceMore;
							SelfRigibody.velocity = new Vector3(currentSpeed,SelfRigibody.velocity.y,SelfRigibody.velocity.z);
						}
					}
				}
			}

		} else {

			// AI cars at level 0 are never slower than AIMaxSpeed along x; below that speed they
			// are set straight to it.
			if(SpeedLevel == 0){
				float limit = _GetCar().GetConfig().AIMaxSpeed;
				if (SelfRigibody.velocity.x < limit) {
					SelfRigibody.velocity = new Vector3 (limit,SelfRigibody.velocity.y,SelfRigibody.velocity.z);
				}
			}else if(SpeedLevel == 1){
			}

		}
	}

	public void Accelerator(){

		// Repeat calls while active do nothing, and the accelerator stops a running nitro.
		if (!_GetCar ().isAlive () || isSpeedUpByAccelerator) {
			return;
		}

		isSpeedUpByAccelerator = true;
		NitrogenStop ();
		List<WheelMoveControl> temp = GetWheels();

		for(int i = 0 ; i < temp.Count; i++){
			if (temp [i].enabled) {
				temp [i].SpeedLevelChange (true);
			}
		}
	}

	public void AcceleratorStop(){
		isSpeedUpByAccelerator = false;
		List<WheelMoveControl> temp = GetWheels();

		for(int i = 0 ; i < temp.Count; i++){
			if (temp [i].enabled) {
				temp [i].SpeedLevelChange (false);
			}
		}
		_GetCar().GetEffectControl().SetAcceleratorEffect(false);
	}

	public void Nitrogen(){
		if (!_GetCar ().isAlive () || isSpeedUpByNitrogen) {
			return;
		}

		List<WheelMoveControl> temp = GetWheels();

		for(int i = 0 ; i < temp.Count; i++){
			temp [i].SpeedLevelChange (true);
		}
		// The level is first raised by one, then set to 1, so nitro always leaves SpeedLevel at
		// exactly 1.
		_ChangeSpeedLevel (true);
		SpeedLevel = 1;
		_GetCar().GetEffectControl().SetNitorgenEffect (true);
		isSpeedUpByNitrogen = true;
		isSpeedUpByAccelerator = false;

		
	}

	public void NitrogenStop(){
		if (isSpeedUpByNitrogen) {

			List<WheelMoveControl> temp = GetWheels();

			for(int i = 0 ; i < temp.Count; i++){
				temp [i].SpeedLevelChange (false);
			}
			_GetCar().GetEffectControl().SetNitorgenEffect (false);
			isSpeedUpByNitrogen = false;
			_ChangeSpeedLevel (false);
			SpeedLevel = 0;
		}

	}

	public bool IsNitrogenOpen(){

		return isSpeedUpByNitrogen;

	}

	public void Jump(){

		if (isTurnOver) {
			return;
		}

		// The count is not checked here; callers are expected to consult canJump.
		_jumpCount++;

		SelfRigibody.AddForce (Vector3.up * SelfCar.GetConfig().JumpForce, ForceMode.Impulse);
		SelfRigibody.angularVelocity = Vector3.zero;

		// Clearing y and z velocity and spin makes every jump start from the same upward impulse,
		// so a fall does not shorten it; x speed is kept.
		SelfRigibody.velocity = new Vector3 (SelfRigibody.velocity.x, 0, 0);

		_SlefAni.SetTrigger ("Jump");

		_jumpCDCount = 0.5f;
	}

	public void CloseJump(){

		// Setting the count to the maximum makes canJump false until the next terrain contact
		// resets it.
		_jumpCount = _JUMPCOUNTMAX;
	}

	private void _ChangeSpeedLevel(bool LevelUp){
		if (LevelUp) {
			SpeedLevel ++;
		} else {
			SpeedLevel --;
			// Lowering the level never takes it below 0, unlike SpeedUpForBuff, which only logs a
			// negative level.
			if (SpeedLevel < 0) {
				SpeedLevel = 0;
			}
		}

	}

	public void SpeedUpForBuff(int levelAddition){
		SpeedLevel += levelAddition;

		if (SpeedLevel < 0) {
			Debug.LogError ("SpeedLevel is error:  " + SpeedLevel);
		}
	}

	public void ChangeDirection(int state){
		List<WheelMoveControl> temp = GetWheels();

		for(int i = 0 ; i < temp.Count; i++){
			temp [i].ChangeDirection (state);
		}
	}

	public void StartMove(){

		SpeedLevel = 0;

	}

	public void ChangeMove(bool move){
		if (IsKeepSpurt != move) {
			IsKeepSpurt = move;
		}
	}

	public void AddForceByFinal(){
		// After 0.05 seconds the whole velocity becomes 30 along x, so any y or z speed is
		// dropped.
		base.Invoke ("_ForceVelocity",0.05f);
	}

	void _ForceVelocity(){
		SelfRigibody.velocity = Vector3.right * 30;
	}

	public Rigidbody GetRigidBody(){
		return SelfRigibody;
	}

	public void ChangeCurrentSpeed(float force){
		SelfRigibody.velocity = Vector3.right * force;
	}

	/// <summary>
	/// 是否脱离地表
	/// </summary>
	/// <value><c>true</c> if is break awayfrom terrain; otherwise, <c>false</c>.</value>
	public bool IsBreakAwayFromTerrain{
		get{
            // The car counts as airborne whenever no terrain trigger is currently touched.
            return _currentColliedTargets.Count == 0;
		}
	}

	private void _UpdateBackingDistance(){
		if (_GetCar () == null) {
			return;
		}
		float posX = _GetCar ().transform.position.x;

		// The limit only moves forward. For example, at x 100 with BackingDistance 20 it becomes
		// 80; if the car later falls back to 75, it is put back at 80 and its x velocity is
		// zeroed.
		float newLimitX = posX - _GetCar().GetConfig().BackingDistance;

		if (newLimitX > BackingLimitX) {
			BackingLimitX = newLimitX;
		}

		if (_GetCar ().transform.position.x < BackingLimitX) {
			SelfRigibody.velocity = new Vector3 (0, SelfRigibody.velocity.y, SelfRigibody.velocity.z);
			_GetCar ().transform.position = new Vector3 (BackingLimitX, _GetCar ().transform.position.y, _GetCar ().transform.position.z);
		}

	}
		
	public void SetLockMove(){
		_GetCar ().UnUseRigidBody ();
	}

	public void SetUnLockMove(){

		_GetCar ().UseRigidBody ();
	}

	public void ResetVelocity(){
		SelfRigibody.velocity = Vector3.zero;
	}

	int _GetSpeedHour(){
		// Converts m/s to km/h and truncates; 10 m/s gives 36.
		return (int)Mathf.Abs (SelfRigibody.velocity.x * 3.6f);
	}

	public void Init(){
		// Resets the backward limit; without this, a limit carried over from an earlier run would
		// hold the car.
		BackingLimitX = 0;
	}
}
