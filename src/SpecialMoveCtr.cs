/*
 * Moves a car along the terrain for a set time with physics off. Each frame, a downward raycast
 * picks a target 4 units above the ground, or the current position if no ground is within 10
 * units. The car then advances 20 units per second in x and eases toward that height. After the
 * duration, the camera's x offset is set to 0 and the component removes itself.
 */
using UnityEngine;

public class SpecialMoveCtr : MonoBehaviour {

	CarBase _selfCar;

	Vector3 _lastPos;

	Vector3 _targetPos;

	float _moveSpeed;

	Transform _cameraTrm;

	MainCameraControl cameraCtr;

	Vector3 _cameraTrmOffset;

	Vector3 _targetDir;

	Vector3 _currentDir;

	bool _sleep;

	public void Begin(CarBase car,float duration){

		_selfCar = car;

		_selfCar.UnUseRigidBody ();
		_lastPos = transform.position;
		_moveSpeed = 20;

		Invoke ("_Remove", duration);

		cameraCtr = BattleFieldManager.GetInstance ().MainCamera;
		_cameraTrm = cameraCtr.transform;
		_cameraTrmOffset = _cameraTrm.position - transform.position;

		_currentDir = Vector3.right;
		_sleep = false;
	}
		
	void Update(){
		_CheakTerrainDis ();

		_MoveUpdate ();
	}


	void _Remove(){
		cameraCtr.ToOffsetX (0);
		Destroy (this);
	}

	void _CheakTerrainDis(){

			
			RaycastHit hit;
		bool ishit = Physics.Raycast (transform.position, -Vector3.up,out hit, 10,LayerMask.GetMask(new string[]{DefineLayerName.TerrainLayerName}));

			if(ishit){
				// Hover height above the terrain hit point.
				_targetPos = hit.point + new Vector3 (0, 4, 0);
			}else{
			_targetPos = transform.position;
			}

	}

	void _MoveUpdate(){

		_targetPos.x += _moveSpeed * Time.deltaTime;
		Vector3 _lastPos = transform.position;
		// Only y and z ease toward the target, at a factor of deltaTime × 3 (0.06 at 0.02 s). x is
		// set directly, so the car moves exactly 0.4 units per such frame.
		_lastPos = Vector3.Lerp (_lastPos, _targetPos, Time.deltaTime * 3);
		_lastPos.x = _targetPos.x;	// 横轴给定
		transform.position = _lastPos;
	
	}



	public void SetToSleep(){
		_sleep = true;
	}
}
