/*
 * Launches a car for a fixed time. With physics off, the car is tweened 25 × 2.5 = 62.5 units
 * along local Z with the nitro effect, and after 2.5 seconds both are restored and the component
 * removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class FirstFlyForCar : MonoBehaviour {

		const float DURATION = 2.5f;

		const float SPEED = 25;
		CarBase _selfCar;

		public void Begin () {
			_selfCar = gameObject.GetComponent<CarBase> ();

			if (_selfCar == null) {
				Destroy (this);
				return;
			}
		
		_selfCar.UnUseRigidBody();
		transform.DOLocalMoveZ (transform.localPosition.z + SPEED * DURATION, DURATION);
		_selfCar.GetEffectControl().SetNitorgenEffect (true);
		Invoke ("_Stop",DURATION);
	}

	void _Stop(){
		_selfCar.UseRigidBody ();
		_selfCar.GetEffectControl().SetNitorgenEffect (false);
		Destroy (this);
	}
}
