/*
 * Moves the player along world x in response to the button and keyboard input that
 * ActiveBattleMainUI_01 forwards, and mirrors hp and score into that UI. Held directions are kept
 * in a list so the most recently pressed one still held wins. Releasing all of them stops movement
 * and resets speed. ActiveBattleStart_01 calls Begin after creating mainUI, then calls UpdateState
 * on every running frame.
 */
namespace ActiveBattle
{
    public class Active01_Player : UnityEngine.MonoBehaviour
    {
        [UnityEngine.HeaderAttribute("初始速度")]
        public float speedBase;

        [UnityEngine.HeaderAttribute("加速度")]
        public float speedAddition;

        [UnityEngine.HeaderAttribute("最大速度")]
        public float maxSpeed;

        [UnityEngine.HeaderAttribute("移动限制 x最小值 y最大值")]
        public UnityEngine.Vector2 moveLimit;

        private int _hp;
        private int _score;

        private ActiveBattleStart_01 _rootCtr;
        private enMoveType _currentState;
        private System.Collections.Generic.List<enMoveType> _stateList;
        private float _currentSpeed;

        private UnityEngine.Vector3 _moveCache;


        public int hp
        {
            get
            {
                return this._hp;
            }
            set
            {
                this._hp = value;
                // The setter writes straight into the UI, and the UI's Hp setter ends the game
                // when it receives 0.
                this._rootCtr.mainUI.Hp = value;
            }
        }

        public int score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
                this._rootCtr.mainUI.scoreCount = (float)value;
            }
        }

        public void Begin(ActiveBattleStart_01 root)
        {
            // The root must be stored before hp and score are set, because their setters push into
            // root.mainUI.
            this._rootCtr = root;
            this.hp = 3;
            this.score = 0;
            this._stateList = new System.Collections.Generic.List<enMoveType>();
            this._currentSpeed = this.speedBase;
            this._currentState = enMoveType.Stop;
        }

        public void UpdateState(float dt)
        {
            this._updateMove(dt);
        }

        public void AddState(enMoveType state)
        {
            // Duplicates are allowed. Holding the on-screen button and the arrow key together adds
            // the state twice, and each release removes one copy.
            this._stateList.Add(state);
            this._currentState = state;
        }

        public void RemoveState(enMoveType state)
        {
            this._stateList.Remove(state);
            if (this._stateList.Count > 0)
            {
                // Example: with Back then Front held the list is [Back, Front] and Front is
                // current. Releasing Front makes Back current again, and the accumulated speed
                // carries over to the new direction.
                this._currentState = this._stateList[this._stateList.Count - 1];
            }
            else
            {
                this._currentState = enMoveType.Stop;
                // Speed drops back to speedBase only once no direction is held.
                this._currentSpeed = this.speedBase;
            }
        }

        private void _updateMove(float dt)
        {
            if (this._currentState == enMoveType.Stop)
            {
                return;
            }
            // Speed climbs by speedAddition per second up to maxSpeed. This happens before the
            // limit checks, so it keeps climbing even while the player is held at a bound.
            this._currentSpeed += this.speedAddition * dt;
            if (this._currentSpeed > this.maxSpeed)
            {
                this._currentSpeed = this.maxSpeed;
            }
            if (this._currentState == enMoveType.Back)
            {
                this._moveCache.x = -this._currentSpeed * dt;
                // moveLimit.x is the left bound and moveLimit.y the right. At or past the bound in
                // the current direction, the frame's move is skipped.
                if (base.transform.position.x <= this.moveLimit.x)
                {
                    return;
                }
            }
            else if (this._currentState == enMoveType.Front)
            {
                this._moveCache.x = this._currentSpeed * dt;
                if (base.transform.position.x >= this.moveLimit.y)
                {
                    return;
                }
            }
            // Only the x of _moveCache is ever written, so y and z stay zero and the move is
            // purely horizontal.
            base.transform.Translate(this._moveCache, UnityEngine.Space.World);
        }
    }
}
