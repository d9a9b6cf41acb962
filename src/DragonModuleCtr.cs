/*
 * Attaches a dragon body and head to a car and swaps the car's look for one of two forms that are
 * loaded asynchronously. Begin connects the body's FixedJoint to the car's rigidbody and moves
 * both parts under the car's parent. It then loads the change model, and the super model is loaded
 * from inside that load's callback. shapeshifting and superShapeshifting hide the car's main
 * display, show their form, start its skill and play "fly"; Stop and superStop undo this. Each
 * form field is set only when its load finishes, so the matching show call needs that load to be
 * done first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonModuleCtr : MonoBehaviour {

	const string CHANGEMODELPATH = "Prefabs/Players/Role/ChangeModel/";


	GameObject _bodyModel;
	FixedJoint _bodyJoint;

	GameObject _headModel;
	HingeJoint _headJoint;

	CarBase _selfCar;

	GameObject changeModel;
	GameObject superModel;

	List<Animation> _Anis;


	Transform _slotTrm;

	bool isKinematic;

	public void Begin(Transform slotTrm, CarBase car,int roleStaticID){

		_selfCar = car;
		_slotTrm = slotTrm;

		_getBody ();
		// Body and head are moved out from under this object, so they no longer follow its
		// transform and are removed only through DestroyForce.
		_bodyModel.transform.parent = car.transform.parent;
		_bodyModel.transform.position = slotTrm.position;

		// The FixedJoint ties the body to the car's rigidbody, so the body follows the car while
		// physics drives it.
		_bodyJoint.connectedBody = car.GetRigidBody ();
		_headModel.transform.parent = car.transform.parent;
		_Anis = new List<Animation>();

		// Both paths join the fixed folder with this role's entry in the role table; the super
		// path reads the SupchangeModel column.
		string changeModelPath = CHANGEMODELPATH + LocalData.GetValue ("role", roleStaticID.ToString (), "changeModel");
		string superChangeModelPath =CHANGEMODELPATH + LocalData.GetValue ("role", roleStaticID.ToString (), "SupchangeModel");

		_addChangeModel (changeModelPath, car,superChangeModelPath);



	}

	void _getBody(){

		_bodyModel = transform.FindChild ("normalJoint/_body").gameObject;
		_headModel = transform.FindChild ("normalJoint/_head").gameObject;

		_bodyJoint = _bodyModel.GetComponent<FixedJoint> ();
		_headJoint = _headModel.GetComponent <HingeJoint> ();

		_InitOder();

	}


	void _InitOder(){

		SpriteRenderer[] Sps = GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < Sps.Length; i++) {
			// Adds the player layer base to each sprite's own order, so their order relative to
			// each other stays the same; a sprite at 3 ends at base plus 3.
			Sps [i].sortingOrder = (int)DefineEnum.DisplayZorder.Player + Sps [i].sortingOrder;
		}
	}



	void _addChangeModel(string path, CarBase car,string superPath){

		AssetTool.Instance.LoadAsync(path,delegate(Object go) {
			
			GameObject goPrefabs = go as GameObject;
			if(goPrefabs == null)
			{
				Debug.LogError("the model is not exist!  :   " + path);
			}
				
			changeModel = GameObject.Instantiate(goPrefabs);
			changeModel.transform.parent = transform;
			changeModel.transform.localPosition = Vector3.zero;
			changeModel.transform.localScale = Vector3.one;

			changeModel.transform.localRotation = Quaternion.Euler (Vector3.zero);
			DragonSkillBase skill = changeModel.GetComponentInChildren<DragonSkillBase>();
			if(skill != null){
				skill.Init(car);
			}

			Animation ani = changeModel.GetComponentInChildren<Animation> ();
			if (ani != null) {
				_Anis.Add (ani);
			}

			changeModel.SetActive(false);
			// The super model is requested only after the change model arrives, so _Anis holds the
			// change model's animation before the super model's.
			AddSuperModel(superPath,car);


		});
	}


	public void AddSuperModel(string path, CarBase car){
		AssetTool.Instance.LoadAsync(path,delegate(Object go) {

			GameObject goPrefabs = go as GameObject;
			if(goPrefabs == null)
			{
				Debug.LogError("the model is not exist!  :   " + path);
			}

			superModel = GameObject.Instantiate(goPrefabs);
			superModel.transform.parent = transform;
			superModel.transform.localPosition = Vector3.zero;
			superModel.transform.localScale = Vector3.one;

			superModel.transform.localRotation = Quaternion.Euler (Vector3.zero);

			DragonSkillBase skill = superModel.GetComponentInChildren<DragonSkillBase>();
			if(skill != null){
				skill.Init(car);
			}
			Animation ani = superModel.GetComponentInChildren<Animation> ();
			if (ani != null) {
				_Anis.Add (ani);
			}

			superModel.SetActive(false);

		});
	}


	public void shapeshifting(){

		_selfCar.ChangeMainDisplay (false);

		changeModel.SetActive (true);
		_setSkillState (changeModel, true);
		_PlayFly ();

	}

	/// <summary>
	/// While the parts are kinematic after setRigibodyState(false), they are placed by hand every
	/// frame: the body on the slot, and the head at the body plus the hinge's connected anchor.
	/// </summary>
	void LateUpdate(){
		if (_bodyModel != null&&isKinematic) {
			_bodyModel.transform.position = _slotTrm.position;
			_headModel.transform.position = _bodyModel.transform.position + _headJoint.connectedAnchor;
		}
	}


	public void Stop(){
		_selfCar.ChangeMainDisplay (true);

		_setSkillState (changeModel, false);
		changeModel.SetActive (false);


	}

	public void superShapeshifting(){
		_selfCar.ChangeMainDisplay (false);

		superModel.SetActive (true);
		_setSkillState (superModel, true);
		_PlayFly ();
	}

	public void superStop(){
		_selfCar.ChangeMainDisplay (true);

		_setSkillState (superModel, false);
		superModel.SetActive (false);
	}

	void _setSkillState(GameObject obj, bool play){

		// Uses the first DragonSkillBase found under the model; a form without one is only shown
		// or hidden.
		DragonSkillBase skill = obj.GetComponentInChildren<DragonSkillBase>();
		if(skill == null){
			return;
		}

		if (play) {
			skill.Play ();
		} else {
			skill.Stop ();
		}

	}

	void _PlayFly(){

		for (int i = 0; i < _Anis.Count; i++) {
			// Checks only the Animation's own activeSelf flag, not the flags of its parents.
			if (_Anis [i].gameObject.activeSelf) {
				_Anis [i].Play ("fly");
			}
		}
	}

	public void setNormalModelDisplay(bool state){
		_bodyModel.SetActive(state);
		_headModel.SetActive(state);
	}

	public void setRigibodyState(bool use){
		// The flag is the inverse of use and also switches the LateUpdate follow on or off.
		isKinematic = !use;
		_headJoint.transform.GetComponent<Rigidbody> ().isKinematic = !use;
		_bodyJoint.transform.GetComponent<Rigidbody> ().isKinematic = !use;

		// Both parts go back to a -90 degree Y local rotation on every call, in either state.
		_headJoint.transform.localEulerAngles = new Vector3 (0, -90, 0);
		_bodyJoint.transform.localEulerAngles = new Vector3 (0, -90, 0);
	}

	public void DestroyForce(){
		Destroy (_bodyModel);
		Destroy (_headModel);
	}
}
