/*
 * Base component for objects with combat stats that react to hits and destruction through a state
 * queue. Awake caches the renderer colour and the transform, then calls DoAwake. Start calls
 * DoStart, starts coItemState and queues normal. Update queues destory while hp is zero or below,
 * then runs the DoUpdate and DoUpdateMove hooks. coItemState hands each queued state to
 * SwitchState, which runs DoBeHit or DoDestory, and Unity physics callbacks reach the virtual Do*
 * hooks only when CheckSrcTag accepts the other collider's tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameItem : MonoBehaviour
{
		/// <summary>
		/// SwitchState acts only on behit and destory; noon and normal fall through to the default
		/// case.
		/// </summary>
		public enum GameItemState
		{
				noon,
				normal,
				behit,
				destory,
		}

		[System.Serializable]
		public struct GameItemAttribute
		{
				public int _level;
				public int _atk;
				public int _def;
				public int _matk;
				public int _mdef;
				public int _exp;
				public int _maxExp;
				public int _hp;
				public int maxHp;
				public int _mp;
				public int maxMp;
				public float _speed;
				public bool _isCanBeHit;
	
				/// <summary>
				/// Level 1 and an hp and maxHp of 1 keep a reset item out of Update's destroy check
				/// for hp at or below zero. _isCanBeHit is left as it was.
				/// </summary>
				public void reset ()
				{
						_level = 1;
						_atk = 0;
						_def = 0;
						_matk = 0;
						_mdef = 0;
						_exp = 0;
						_maxExp = 1;
						_hp = 1;
						maxHp = 1;
						_mp = 0;
						maxMp = 0;
						_speed = 0;
				}
		}

		public GameItemAttribute _attribute;
		public Transform _explosionFX;
		public float _beHitColorDelay = 0.5f;
		[System.NonSerialized]
		public Queue<GameItemState> _itemStateQueue = new Queue<GameItemState> ();
		
		protected Transform _transform;

		private Color _color = Color.white;

		private void Awake ()
		{

				if (GetComponent<Renderer> () && GetComponent<Renderer> ().material) {

						_color = GetComponent<Renderer> ().material.color;

				}
				_transform = transform;
				DoAwake ();
		}

		private void Start ()
		{
				DoStart ();
				StartCoroutine (coItemState ());
				AddState (GameItemState.normal);
		}

		public virtual void DoAwake ()
		{

		}

		public virtual void DoStart ()
		{

		}

		void Update ()
		{
				// This check runs every frame, so while hp stays at or below zero another destory
				// entry is queued each frame until the object is gone.
				if (_attribute._hp <= 0)
						AddState (GameItemState.destory);
				DoUpdate ();
				DoUpdateMove ();
		}

		void ChangeColor (bool isChange)
		{
				Color newColor = isChange ? new Color (0.86f, 0.08f, 0.20f, 0.3f) : _color;
				GetComponent<Renderer> ().material.color = newColor;
		}

		public void AddState (GameItemState state)
		{
				_itemStateQueue.Enqueue (state);
		}

		/// <summary>
		/// At most one state is dequeued per frame, so states added in a burst are handled in FIFO
		/// order over consecutive frames. yield return 0 waits one frame between passes.
		/// </summary>
		protected IEnumerator coItemState ()
		{
				while (true) {
						if (_itemStateQueue.Count > 0) {
								GameItemState state = _itemStateQueue.Dequeue ();
								SwitchState (state);
						}
						yield return 0;
				}
		}

		public virtual void SwitchState (GameItemState state)
		{

				switch (state) {
				case GameItemState.behit:
						DoBeHit ();
						break;
				case GameItemState.destory:
						DoDestory ();
						break;
				default:
						break;
				}
		}

		IEnumerator coBeHitAction ()
		{
				ChangeColor (true);
				yield return new WaitForSeconds (_beHitColorDelay);
				ChangeColor (false);
		}

		public virtual void DoUpdateMove ()
		{

		}

		public virtual void DoBeHit ()
		{
				// Started and stopped by name, so a new hit stops the flash already running.
				StopCoroutine ("coBeHitAction");
				StartCoroutine ("coBeHitAction");
		}

		public virtual void DoDestory ()
		{

				if (_explosionFX) {
						Instantiate (_explosionFX, _transform.position, Quaternion.identity);
				}
				LsTools.SafeDestory (gameObject);
		}

		/// <summary>
		/// The default accepts every tag, so all collision and trigger callbacks reach the Do*
		/// hooks unless a subclass overrides this filter.
		/// </summary>
		public virtual bool CheckSrcTag (string tag)
		{
				return true;
		}

		public virtual void DoTriggerEnter (Collider other)
		{
		}

		public virtual void DoTriggerExit (Collider other)
		{
		}

		public virtual void DoCollisionEnter (Collision other)
		{
		}

		public virtual void DoCollisionStay (Collision other)
		{
		}

		public virtual void DoCollisionExit (Collision other)
		{
		}

		public virtual void DoUpdate ()
		{
		}

		public virtual void DoLateUpdate ()
		{
		}

		public virtual void DoFixedUpdate ()
		{
		}

		void OnCollisionEnter (Collision other)
		{
				if (CheckSrcTag (other.collider.tag)) {
						DoCollisionEnter (other);
				}
		}

		void OnCollisionStay (Collision other)
		{
				if (CheckSrcTag (other.collider.tag)) {
						DoCollisionStay (other);
				}
		}

		void OnCollisionExit (Collision other)
		{
				if (CheckSrcTag (other.collider.tag)) {
						DoCollisionExit (other);
				}
		}

		void OnTriggerEnter (Collider other)
		{
				if (CheckSrcTag (other.tag)) {
						DoTriggerEnter (other);
				}
		}

		void OnTriggerExit (Collider other)
		{
				if (CheckSrcTag (other.tag)) {
						DoTriggerExit (other);
				}
		}

		void LateUpdate ()
		{
				DoLateUpdate ();
		}

		void FixedUpdate ()
		{
				DoFixedUpdate ();
		}
}
