/*
 * Boots and ticks the battle. Start waits two seconds, then Begin sets up the object pool, creates
 * the main UI under the game manager's main panel, and starts the UI, player and drop controller
 * in that order. Nothing updates until the UI countdown calls GameStart. From then on Update
 * passes the frame time to the UI, player and drop controller until GameOver.
 */
using UnityEngine;

namespace ActiveBattle
{
    public class ActiveBattleStart_01 : UnityEngine.MonoBehaviour
    {

        [UnityEngine.HeaderAttribute("游戏时间")]
        public float GameTime;
        [UnityEngine.HeaderAttribute("主UI预制")]
        public UnityEngine.GameObject uiPrefab;

        [UnityEngine.HideInInspector]
        public ActiveBattleMainUI_01 mainUI;
        public Active01_Player player;
        public ActiveBattle01_DropCtr dropCtr;

        private bool _runing;

        private void Start()
        {
            // Invoke finds the method by its name string, so renaming Begin breaks this call.
            base.Invoke("Begin", 2f);
        }

        private void Begin()
        {
            CInstance<ActiveObjManager>.GetInstance().Begin();
            UnityEngine.Debug.Log(this.uiPrefab);
            // mainUI must be assigned before player.Begin, because the player's hp setter writes
            // into it.
            this.mainUI = NGUITools.AddChild(CInstance<GameManager>.GetInstance()._panelMain, this.uiPrefab).GetComponent<ActiveBattleMainUI_01>();
            this.mainUI.Begin(this);
            this.player.Begin(this);
            this.dropCtr.Begin();
            // This sets the first time label. A GameTime of zero or less would end the game right
            // here.
            this.mainUI.timeSurplus = this.GameTime;
        }

        private void Update()
        {
            if (!this._runing)
            {
                return;
            }
            float deltaTime = UnityEngine.Time.deltaTime;
            this.mainUI.UpdateState(deltaTime);
            this.player.UpdateState(deltaTime);
            this.dropCtr.UpdateState(deltaTime);
        }

        public void GameStart()
        {
            GameMusic.Instance.PlayDefualtBGM();
            this._runing = true;
        }

        public void GameOver()
        {
            this._runing = false;
            // Destroying the drop controller's object also removes every item parented under it.
            UnityEngine.Object.Destroy(this.dropCtr.gameObject);
        }
    }
}
