/*
 * Runs the battle's on-screen layer: remaining time, score and hp points. It routes button presses
 * and arrow keys to the player's movement states and handles pause, exit and the end dialog.
 * ActiveBattleStart_01 calls Begin, which wires every collider under the UI to _BtnPress and
 * starts the countdown animation; that animation's callback starts the game. From then on
 * UpdateState runs each frame while the game runs. Running out of time or hp reaching 0 opens the
 * end dialog, credits the shown score as money and calls GameOver on the root.
 */
namespace ActiveBattle
{
    public class ActiveBattleMainUI_01 : UnityEngine.MonoBehaviour
    {
        public UnityEngine.GameObject dialog_Pause;
        public UnityEngine.GameObject dialog_End;
        public MyFrameAnimation countTime;
        public UILabel endScoreLab;
        public UnityEngine.GameObject[] hpPoint;
        public UILabel TimeLab;
        private float _timeSurplus;
        public UILabel ScoreLab;
        private float _scoreCount;

        private ActiveBattleStart_01 _rootCtr;

        private void Start()
        {
            UnityEngine.MonoBehaviour.print("---------=-=-===");
            // Background music is stopped when the UI starts. GameStart plays the default BGM once
            // the countdown ends.
            GameMusic.Instance.StopBGM();
        }

        public float timeSurplus
        {
            get
            {
                return this._timeSurplus;
            }
            set
            {
                this._timeSurplus = value;
                // At zero or below the end dialog opens and GameOver runs, which stops further
                // UpdateState calls from the root.
                if (this._timeSurplus <= 0f)
                {
                    this._openEndDialog();
                    this._rootCtr.GameOver();
                }
                else
                {
                    // Example: 125.7 truncates to 125, which is 2 minutes and 5 seconds and shows
                    // as "02:05". Because of truncation, 0.4 seconds left already shows "00:00".
                    int minutes = (int)this._timeSurplus / 60;
                    int seconds = (int)this._timeSurplus % 60;
                    this.TimeLab.text = minutes.ToString("00") + ":" + seconds.ToString("00");
                }
            }
        }



        public float scoreCount
        {
            get
            {
                return this._scoreCount;
            }
            set
            {
                this._scoreCount = value;
                // The label shows the score truncated to an int, and _openEndDialog parses that
                // text back into a number.
                this.ScoreLab.text = ((int)this._scoreCount).ToString();
            }
        }

        public int Hp
        {
            set
            {
                // Point i stays active only while i < value. Example: with 3 points and value 2,
                // the first two show and the third hides. Values above the array length show every
                // point, and a negative value hides all of them.
                for (int i = 0; i < this.hpPoint.Length; i++)
                {
                    if (i < value)
                    {
                        this.hpPoint[i].SetActive(true);
                    }
                    else
                    {
                        this.hpPoint[i].SetActive(false);
                    }
                }
                // Only exactly 0 ends the game from here.
                if (value == 0)
                {
                    this._openEndDialog();
                    this._rootCtr.GameOver();
                }
            }
        }

        public void Begin(ActiveBattleStart_01 root)
        {
            this._rootCtr = root;
            this._initInput();
            // The game does not run until the countdown animation finishes and its callback calls
            // GameStart.
            this.countTime.Play(new MyFrameAnimation.MyVoidDelegate(this._countTimeCallback));
        }

        public void UpdateState(float dt)
        {
            // The setter ends the game at zero. While paused, timeScale 0 makes dt zero, so the
            // clock holds.
            this.timeSurplus -= dt;
            this._keyboardInput();
        }

        private void _initInput()
        {
            // Passing true includes inactive children, so buttons inside hidden dialogs get the
            // handler too.
            UnityEngine.Collider[] componentsInChildren = base.GetComponentsInChildren<UnityEngine.Collider>(true);
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                UIEventListener.Get(componentsInChildren[i].gameObject).onPress = new BoolDelegate(this._BtnPress);
            }
        }

        private void _countTimeCallback()
        {
            this._rootCtr.GameStart();
        }

        private void _BtnPress(UnityEngine.GameObject btn, bool state)
        {
            if (state)
            {
                // state is true on press and false on release. Buttons are told apart only by
                // their GameObject name.
                if (btn.name == "btn_pause")
                {
                    this._setPauseState(true);
                }
                else if (btn.name == "btn_continue")
                {
                    this._setPauseState(false);
                }
                else if (btn.name == "btn_exit")
                {
                    this._toMainScene();
                }
                else if (btn.name == "btn_endExit")
                {
                    this._toMainScene();
                }
                if (btn.name == "Bnt_Left")
                {
                    // Back is held for as long as the left button stays pressed; the release
                    // branch removes it.
                    this._rootCtr.player.AddState(enMoveType.Back);
                }
                if (btn.name == "Bnt_Nitrogen")
                {
                    this._rootCtr.player.AddState(enMoveType.Front);
                }
            }
            else
            {
                if (btn.name == "Bnt_Left")
                {
                    this._rootCtr.player.RemoveState(enMoveType.Back);
                }
                if (btn.name == "Bnt_Nitrogen")
                {
                    this._rootCtr.player.RemoveState(enMoveType.Front);
                }
            }
        }

        private void _setPauseState(bool state)
        {
            if (state)
            {
                // With timeScale 0, Time.deltaTime is zero, so the root passes 0 to every
                // UpdateState and falling items stop moving too.
                UnityEngine.Time.timeScale = 0f;
                this.dialog_Pause.SetActive(true);
            }
            else
            {
                UnityEngine.Time.timeScale = 1f;
                this.dialog_Pause.SetActive(false);
            }
        }

        private void _openEndDialog()
        {
            this.dialog_End.SetActive(true);
            this.endScoreLab.text = this.ScoreLab.text;
            // Money is credited from the label text, which always holds a whole-number string.
            GameData.GetInstance().AddMoney(int.Parse(this.ScoreLab.text));
        }

        private void _keyboardInput()
        {
            // Arrow keys feed the same state list as the on-screen buttons.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow))
            {
                this._rootCtr.player.AddState(enMoveType.Back);
            }
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightArrow))
            {
                this._rootCtr.player.AddState(enMoveType.Front);
            }
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.LeftArrow))
            {
                this._rootCtr.player.RemoveState(enMoveType.Back);
            }
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.RightArrow))
            {
                this._rootCtr.player.RemoveState(enMoveType.Front);
            }
        }

        private void _toMainScene()
        {
            GameMusic.Instance.StopBGM();
            GameMusic.Instance.PlayDefualtBGM();
            // The exit-fight state is queued with a payload whose "name" is "None".
            LitJson.JsonData jsonData = new LitJson.JsonData();
            jsonData["name"] = "None";
            CInstance<GameManager>.GetInstance().SDKExitSetlement();
            CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateExitFight, jsonData);
        }
    }
}
