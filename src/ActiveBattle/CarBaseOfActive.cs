/*
 * Drives a car through its WheelColliders. A and D choose reverse or forward motor torque,
 * releasing either key brakes, and the choice is reapplied to every wheel each frame. Begin must
 * be called with the battle root first; until then _isAlive is false and Update does nothing. Like
 * Active01_Player, it keeps hp and score and pushes each change into the root's mainUI, so that UI
 * must exist before Begin.
 */
using UnityEngine;

namespace ActiveBattle
{
    public class CarBaseOfActive : UnityEngine.MonoBehaviour
    {
        public float testTorque;
        private UnityEngine.Rigidbody _selfbody;
        private UnityEngine.WheelCollider[] _wheelColliders;
        private enMoveType _currentMoveState;
        private UnityEngine.Vector3 _currentVelocity;
        private bool _isAlive;
        private ActiveBattleStart_01 _rootCtr;
        private int _hp;
        private int _score;

        public int hp
        {
            get
            {
                return this._hp;
            }
            set
            {
                this._hp = value;
                // The UI's Hp setter ends the game when it receives 0.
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
            this._rootCtr = root;
            // These setters write into mainUI immediately.
            this.hp = 3;
            this.score = 0;
            this._currentMoveState = enMoveType.Stop;
            this._isAlive = true;
            // The rigidbody is looked up on this object or its parents.
            this._selfbody = base.GetComponentInParent<UnityEngine.Rigidbody>();
            this._wheelColliders = base.GetComponentsInChildren<UnityEngine.WheelCollider>();
            for (int i = 0; i < this._wheelColliders.Length; i++)
            {
                // WheelFrictionCurve is a struct, so it must be copied, changed and assigned back.
                // Otherwise the stiffness change is lost.
                UnityEngine.WheelFrictionCurve forwardFriction = this._wheelColliders[i].forwardFriction;
                forwardFriction.stiffness = 0.75f;
                this._wheelColliders[i].forwardFriction = forwardFriction;
            }
        }

        private void Update()
        {
            // Stays false until Begin, so input and torque are ignored before setup.
            if (!this._isAlive)
            {
                return;
            }
            this._cheackInput();
            this._moveUpdate();
        }

        private void _cheackInput()
        {
            // Because of the else-if, A wins when A and D go down in the same frame.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A))
            {
                this._currentMoveState = enMoveType.Back;
            }
            else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D))
            {
                this._currentMoveState = enMoveType.Front;
            }
            // Releasing either key stops the car, even if the other is still held.
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.A) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.D))
            {
                this._currentMoveState = enMoveType.Stop;
            }
        }

        private void _moveBy(enMoveType type)
        {
            for (int i = 0; i < this._wheelColliders.Length; i++)
            {
                switch (type)
                {
                    case enMoveType.Front:
                        // The brake is cleared so the wheels can turn under the motor torque.
                        this._wheelColliders[i].motorTorque = this.testTorque;
                        this._wheelColliders[i].brakeTorque = 0f;
                        break;
                    case enMoveType.Back:
                        this._wheelColliders[i].motorTorque = -this.testTorque;
                        this._wheelColliders[i].brakeTorque = 0f;
                        break;
                    case enMoveType.Stop:
                        this._wheelColliders[i].motorTorque = 0f;
                        // Stopping removes motor torque and applies a fixed brake of 2000 on every
                        // wheel.
                        this._wheelColliders[i].brakeTorque = 2000f;
                        break;
                }
            }
        }

        /// <summary>
        /// This runs every frame, so the wheel torques are rewritten every frame.
        /// </summary>
        private void _moveUpdate()
        {
            if (this._currentMoveState == enMoveType.Back)
            {
                this._moveBy(enMoveType.Back);
            }
            else if (this._currentMoveState == enMoveType.Front)
            {
                this._moveBy(enMoveType.Front);
            }
            else
            {
                this._moveBy(enMoveType.Stop);
            }
        }
    }
}
