/*
 * Shows the score on a label with a short count-up. AddScore adds to the final total at once. It
 * then either spawns a pooled floating effect, which calls RefreshScore when it lands, or calls
 * RefreshScore directly. RefreshScore tweens the shown number to the total over 0.2 s while Update
 * copies it into the label, and the completion callback then settles the value and the scale.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreAddControl : MonoBehaviour {
    
    public GameObject AdditionPrefab;
    public AudioClip AdditionAudio;
    private UILabel SelfLabel; 
    private int CurrentScore;
    private bool IsRuning;
    private Tweener SelfTweener;
    private int FinalScore;

    public static CarBase.ChangeKillNum ChangeScore = null;

    private void Awake()
    {
        SelfLabel = GetComponent<UILabel>();
        CurrentScore = 0;
        FinalScore = 0;
        _RefreshScore();
    }

    void Update()
    {
        if (IsRuning)
        {
            _RefreshScore();
        }
    }


    public void AddScore(int addNum)
    {
        FinalScore += addNum;

        if (AdditionPrefab)
        {
            GameObject obj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(AdditionPrefab.name);
            if (obj == null)
            {
                obj = NGUITools.AddChild(gameObject, AdditionPrefab);
                obj.GetComponent<ScoreAddEffect>().Init(this);
            }
            obj.GetComponent<ScoreAddEffect>().ResetData(addNum);
        }
        else
        {
            RefreshScore(addNum);
        }
    }


    public void RefreshScore(int addNum)
    {
        if (IsRuning)
        {
            // A tween still running is killed so that only one tween drives CurrentScore; the new
            // tween starts from the value already shown.
            SelfTweener.Kill();
        }
        if (AdditionAudio)
        {
            CInstance<BattleFieldManager>.GetInstance().PlaySound(AdditionAudio);
        }


        if (ChangeScore!=null)
        {
            // Subscribers get the running total, while the task counter below gets only this one
            // addition.
            ChangeScore(FinalScore);
        }

        GameData.GetInstance().TaskData.ConInOnce += addNum;


        SelfTweener =
            DOTween.To(() => CurrentScore, (x) => CurrentScore = x, FinalScore, 0.2f);
        SelfTweener.OnComplete(_AddCallBack);
        IsRuning = true;
        SelfLabel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    }

    private void _AddCallBack()
    {
        IsRuning = false;
        SelfLabel.transform.localScale = new Vector3(1f, 1f, 1f);
        //编辑模式下Update不一定可以刷新分数，所以加一行
        CurrentScore = FinalScore;
        _RefreshScore();
    }

    private void _RefreshScore()
    {
        SelfLabel.text = CurrentScore.ToString();

        
    }

    public int GetScore()
    {
        // Returns the final total, which already includes additions whose floating effect has not
        // landed yet.
        Debug.Log("UI Score is " + FinalScore + " on Time: " + Time.frameCount);
        return FinalScore;
    }

}
