/*
 * Shows the end-of-battle results screen. It reads the clearing data from the battle field manager
 * and counts the best score, score, distance and gold labels up from zero with tweens, the gold
 * starting a second after the others. Update copies the animated integers into the labels every
 * frame. _ToComplete is the single settlement point, reached when the coroutine ends or when a
 * button is pressed. It snaps the numbers to their targets and saves score, money and level
 * progress only on its first call.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

    public class UIBattleClearing : UIBase
    {
        private UILabel HistoryMaxScore;
        /// <summary>
        /// Each *_Num field holds the value its label currently shows; tweens move it toward the
        /// clearing data and _ToComplete snaps it there.
        /// </summary>
        private int HistoryMaxScore_Num;
        private UILabel Score;
        private int Score_Num;
        private UILabel Distance;
        private int Distance_Num;
        private UILabel RewardGold;
        private int RewardGold_Num;
        private BattleClearingData MyData;
        /// <summary>
        /// False until _ToComplete first runs, so saving happens once per screen.
        /// </summary>
        private bool RefreshComplete;
        public UISprite Role;
        public SpriteRenderer CarRender;

    public UIBattleClearing()
    {
    }

    private void Start()
    {
        this.SetCarAndRole();
        // Must be assigned before the coroutine starts, because StartCoroutine runs _RefreshTop
        // immediately up to its first yield and that reads MyData.
        this.MyData = CInstance<BattleFieldManager>.GetInstance().GetClearingData();
        CInstance<GameManager>.GetInstance()._uiBg.gameObject.SetActive(false);
        this.RefreshComplete = false;
        base.StartCoroutine(this.coRefreshNum());
        if (this._IsGuidance())
        {
            CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameTalk);
        }
        string topPath = "FinishFrame/MIDFrame/TOP/";
        string botPath = "FinishFrame/MIDFrame/BOT/";
        this.HistoryMaxScore = base.transform.FindChild(topPath + "Pic_BestScore/Lab_NumBestScore").GetComponent<UILabel>();
        this.Score = base.transform.FindChild(topPath + "Pic_ThisScore/Lab_NumThisScore").GetComponent<UILabel>();
        this.Distance = base.transform.FindChild(topPath + "Pic_Distance/Lab_NumDistance").GetComponent<UILabel>();
        GameObject btnBack = base.transform.FindChild("FinishFrame/MIDFrame/BOT/Btn_Back").gameObject;
        EventTriggerListener.Get(btnBack).onClick = new EventTriggerListener.VoidDelegate(this.ClickNext);
        GameObject btnNext = base.transform.FindChild("FinishFrame/MIDFrame/BOT/Btn_Next").gameObject;
        EventTriggerListener.Get(btnNext).onClick = new EventTriggerListener.VoidDelegate(this.ClickBack);
        this.RewardGold = base.transform.FindChild(botPath + "Pic_Jiangli/Lab_NumJiangli").GetComponent<UILabel>();
    }

    private void Update()
    {
        this._NumUpdate();
    }

    private void SetCarAndRole()
    {
        // Play ids are offset into config keys: OnPlayId 0 gives car 1001 and role 40001.
        int carId = GameData.GetInstance().NewCarData.OnPlayId + 1001;
        int roleId = GameData.GetInstance().NewRoleData.OnPlayId + 40001;
        this.Role.spriteName = LocalData.GetValue("role", roleId.ToString(), "cbRoleImg");
        string path = "Image/" + LocalData.GetValue("car", carId.ToString(), "mainImg");
        Texture2D texture = AssetTool.LoadByPath(path) as Texture2D;
        this.CarRender.sprite = GameTools.GetSprite(texture);
    }

    public void ClickBack(GameObject button)
    {
        // A press before settlement only finishes the count-up and returns false; a later press
        // performs the exit.
        if (this._ToComplete())
        {
            CInstance<GameManager>.GetInstance().SDKExitSetlement();
            CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateBattle);
        }
    }

    public void ClickNext(GameObject button)
    {
        // Before settlement the first call settles and returns false, short-circuiting the second;
        // once settled both return true, so one press settles and a later press exits.
        if (this._ToComplete() && this._ToComplete())
        {
            JsonData initData = new JsonData();
            if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.ENDLESS_MODE)
            {
                initData["name"] = "ENDLESS_MODE";
            }
            else
            {
                initData["name"] = "CHALLENGE_MODE";
            }
            GameTools.IsChooseEndLess = true;
            GameTools.IsChooseLevel = false;
            CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateExitFight, initData);
        }
    }

    public void ButtonClick()
    {
        if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.ENDLESS_MODE)
        {
            // Unlocks at most one car: the first, in dictionary enumeration order, whose
            // destroy-type threshold is at or below this run's score; score 500 unlocks a car with
            // buy 300 but not one with buy 800.
            using (Dictionary<int, CarSeverData>.ValueCollection.Enumerator enumerator = CInstance<DataManager>.GetInstance().read.CarDataDict.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CarSeverData data = enumerator.Current;
                    if ((data.buyType == CarUnlockType.UCT_Destroy) && (data.buy <= this.MyData.Score))
                    {
                        CInstance<DataManager>.GetInstance().AddCarDataByCarID(data.carID);
                        break;
                    }
                }
            }
        }
        else if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.CHALLENGE_MODE)
        {
            using (Dictionary<int, CarSeverData>.ValueCollection.Enumerator enumerator2 = CInstance<DataManager>.GetInstance().read.CarDataDict.Values.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    CarSeverData data2 = enumerator2.Current;
                    // In challenge mode the threshold is compared with the current scene id
                    // instead of the score.
                    if ((data2.buyType == CarUnlockType.UCT_GoldenCup) && (data2.buy <= CInstance<DataManager>.GetInstance().SceneID))
                    {
                        CInstance<DataManager>.GetInstance().AddCarDataByCarID(data2.carID);
                        break;
                    }
                }
            }
        }
        // Normal game speed is restored whichever branch ran, including neither.
        Time.timeScale = 1f;
    }

    private IEnumerator coRefreshNum()
    {
        this._RefreshTop();
        // Real-time waits, together with SetUpdate(true) on the tweens, keep the screen animating
        // whatever Time.timeScale is.
        yield return new WaitForSecondsRealtime(1f);
        this._RefreshBot();
        yield return new WaitForSecondsRealtime(1f);
        // The result is ignored; if a button already settled the screen, this call changes
        // nothing.
        this._ToComplete();
    }

    private void _RefreshTop()
    {
        // Each tween drives its field from the current value to the target over one second through
        // the getter and setter lambdas.
        DOTween.To(() => this.HistoryMaxScore_Num, delegate (int x) {
            this.HistoryMaxScore_Num = x;
        }, this.MyData.HistoryMaxScore, 1f).SetUpdate<Tweener>(true);
        DOTween.To(() => this.Score_Num, delegate (int x) {
            this.Score_Num = x;
        }, this.MyData.Score, 1f).SetUpdate<Tweener>(true);
        DOTween.To(() => this.Distance_Num, delegate (int x) {
            this.Distance_Num = x;
        }, this.MyData.Distance, 1f).SetUpdate<Tweener>(true);
    }

    private void _RefreshMid()
    {
    }

    private void _RefreshBot()
    {
        DOTween.To(() => this.RewardGold_Num, delegate (int x) {
            this.RewardGold_Num = x;
        }, this.MyData.RewardGold, 1f).SetUpdate<Tweener>(true);
    }

    private bool _ToComplete()
    {
        if (!this.RefreshComplete)
        {
            // CancelInvoke only cancels Invoke-scheduled calls on this component.
            base.CancelInvoke();
            this.RefreshComplete = true;
            this.HistoryMaxScore_Num = this.MyData.HistoryMaxScore;
            this.Score_Num = this.MyData.Score;
            this.Distance_Num = this.MyData.Distance;
            this.RewardGold_Num = this.MyData.RewardGold;
            // Saved once per screen because of the flag; non-endless runs also advance the level.
            CInstance<DataManager>.GetInstance().SaveLevelScore(CInstance<BattleFieldManager>.GetInstance().battleConfig.SceneId, this.MyData.Score, this.MyData.Distance);
            CInstance<DataManager>.GetInstance().SaveMoney(this.MyData.RewardGold);
            if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() != GameMode.ENDLESS_MODE)
            {
                CInstance<DataManager>.GetInstance().AddLevel();
            }
            // False tells callers that this call did the settling, so the press is consumed.
            return false;
        }
        return true;
    }

    private void _NumUpdate()
    {
        this.HistoryMaxScore.text = this.HistoryMaxScore_Num.ToString();
        this.Score.text = this.Score_Num.ToString();
        // Labels are rewritten every frame from the animated ints; the distance gets a unit
        // suffix.
        this.Distance.text = this.Distance_Num.ToString() + " 米";
        this.RewardGold.text = this.RewardGold_Num.ToString();
    }

    private bool _IsGuidance()
    {
        // Only guidance step 7 triggers the talk state added in Start.
        return (CInstance<DataManager>.GetInstance().playerData.guidance == 7);
    }
}
