/*
 * Obstacle that reacts when hit by a player or participant car body, head, wheel or bullet: it
 * destroys itself through ToDestroy, places its bomb effect at its own position and takes
 * AttackValue from the car's HP. The effect object comes from PrefabRetrieveManager by name when
 * one is available; otherwise a new copy is made under the effect layer. PlayDestroy runs the same
 * destroy and effect steps without any damage.
 */
#define RUN_EXCEPTION

using UnityEngine;

public class ObstacleBox : ObstacleBase
{
    public GameObject BombEffect;

	public float AttackValue = 10f;


	protected virtual void OnCollisionEnter (Collision collision)
	{
		//物体与车轮、头部或者自身车体碰撞，会受伤害。
		bool needTigger = (
			collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.PlayerLayerName)
			|| collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.PlayerHeadName)
			|| collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.PlayerWheelName)
			|| collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.PlayerBulletName)

			|| collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.ParticipantLayerName)
		    || collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.ParticipantWheelName)
		    || collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.ParticipantHeadName)
			|| collision.gameObject.layer == LayerMask.NameToLayer (DefineLayerName.ParticipantBulletName)
		)
		;

		if (needTigger)
		{
			ToDestroy();

			float ForcePower = collision.rigidbody.velocity.magnitude;
			_PlayerDestroyEffect(true, ForcePower);

			// GetComponentInParent walks up from the collider, so a hit on a wheel or head
			// collider damages its owning car.
			collision.gameObject.GetComponentInParent<CarBase>().AddHp(- AttackValue, false);
		}
	}

	private void _PlayerDestroyEffect(bool isLimit, float ForcePower)
	{
		if ( BombEffect )
		{
			//create instance and bind
			
			GameObject go = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(BombEffect.name);
			if (go == null)
			{
				go  = GameObject.Instantiate( BombEffect.gameObject );
				go.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();

				// Only fresh copies get DestroyByTime, added when the prefab lacks it; pooled
				// objects are reused as returned.
				if (go.GetComponent<DestroyByTime>() == null)
				{
					go.AddComponent<DestroyByTime>();
				}
			}

			// to fire shoot effect with same position
            go.transform.position = transform.position;
			go.layer = DefineLayerName.GetEffectLayer();

		}
	}

	public void PlayDestroy(float ForcePower = 1)
	{
		ToDestroy();
		_PlayerDestroyEffect(false, ForcePower);
	}
}
