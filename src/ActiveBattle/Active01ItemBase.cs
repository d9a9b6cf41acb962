/*
 * Drives one falling pickup. Begin runs right after the drop controller takes the item from the
 * pool: it stores that controller and resets the fall speed. Each Update then speeds the item up
 * and moves it down, scaled by the controller's currentAddition. The item leaves play in one of
 * two ways: it falls to y -1.4, or it touches a collider whose parent holds an Active01_Player. On
 * touch, a 宝石 adds Value to score and a 炸弹 adds Value to hp. Either way it spawns an optional
 * pooled effect and hands itself back to ActiveObjManager instead of being destroyed.
 */
namespace ActiveBattle
{
    public class Active01ItemBase : UnityEngine.MonoBehaviour
    {
        [UnityEngine.HeaderAttribute("初始速度")]
        public float speedBase;

        private float _currentSpeed;

        [UnityEngine.HeaderAttribute("下落加速度")]
        public float speedAddition;
        [UnityEngine.HeaderAttribute("类型")]
        public Active01ItemType Type;
        [UnityEngine.HeaderAttribute("影响值")]
        public int Value;
        [UnityEngine.HeaderAttribute("命中特效")]
        public UnityEngine.GameObject hitedEffect;
        [UnityEngine.HeaderAttribute("消失特效")]
        public UnityEngine.GameObject destroyEffect;

        private ActiveBattle01_DropCtr dropCtr;

        public void Begin(ActiveBattle01_DropCtr drop)
        {
            this.dropCtr = drop;
            // Pooled items are reused, so the speed must be reset on every spawn. Otherwise a
            // recycled item would restart at the accelerated speed it had when it left play.
            this._currentSpeed = this.speedBase;
        }

        public void Update()
        {
            this._currentSpeed += this.speedAddition * UnityEngine.Time.deltaTime;
            // Speed grows by speedAddition per second, and each frame's distance is also scaled by
            // the controller's rising multiplier. Example: speedBase 2, speedAddition 1 and
            // currentAddition 1.5 after one second give speed 3, so at dt 0.02 the step is 1.5 * 3
            // * 0.02 = 0.09.
            float step = this.dropCtr.currentAddition * this._currentSpeed * UnityEngine.Time.deltaTime;
            // Translate with no Space argument moves along the item's own local axes.
            base.transform.Translate(0f, -step, 0f);
            if (base.transform.position.y <= -1.4f)
            {
                this._createEffect(this.destroyEffect, base.transform.position);
                this._toDestroy();
            }
        }

        private void OnTriggerEnter(UnityEngine.Collider other)
        {
            Active01_Player player = other.GetComponentInParent<Active01_Player>();
            if (this.Type == Active01ItemType.宝石)
            {
                player.score += this.Value;
            }
            else if (this.Type == Active01ItemType.炸弹)
            {
                player.hp += this.Value;
            }
            // The hit effect appears two units above the player, not where the item was.
            this._createEffect(this.hitedEffect, player.transform.position + UnityEngine.Vector3.up * 2f);
            this._toDestroy();
            UnityEngine.Debug.Log("OnTrigger");
            this.PlayMusic();
        }

        private void PlayMusic()
        {
            // The sound comes from a UIClickMusic component on the item itself, so every item
            // prefab needs one.
            base.GetComponent<UIClickMusic>().PlayMusic();
        }

        private void _createEffect(UnityEngine.GameObject targetEffect, UnityEngine.Vector3 birthPos)
        {
            if (targetEffect == null)
            {
                return;
            }
            // Effects are created with no parent.
            UnityEngine.GameObject effect = CInstance<ActiveObjManager>.GetInstance().CreateObj(targetEffect.gameObject, birthPos, null);
            ActiveObjDestroy activeObjDestroy = effect.GetComponent<ActiveObjDestroy>();
            if (activeObjDestroy == null)
            {
                activeObjDestroy = effect.AddComponent<ActiveObjDestroy>();
            }
            // Every effect recycles itself after 3 seconds. The component is added here when the
            // effect prefab lacks one.
            activeObjDestroy.Begin(3f);
        }

        private void _toDestroy()
        {
            // Recycle deactivates the object, which stops its Update and trigger callbacks until
            // the pool hands it out again.
            CInstance<ActiveObjManager>.GetInstance().Recycle(base.gameObject);
        }
    }
}
