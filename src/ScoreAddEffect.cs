/*
 * Floating "+ n p" label for one score addition. It pops from scale 0.1 to 4, settles to 2 and
 * waits. It then moves to its parent's origin while shrinking and fading, hands the amount to
 * ScoreAddControl.RefreshScore and returns itself to the pool. With the default durations the
 * whole run takes about 1.05 s. Init must run once, before the first ResetData.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreAddEffect : MonoBehaviour
{
    private ScoreAddControl TargetScoreContrl;
    private UILabel SelfLabel;
    private int ScoreCache;
    private TweenAlpha AlphaTween;
    private Tweener SelfTweener;

    public float Duration01 = 0.15f;
    public float Duration02 = 0.1f;
    public float Duration03 = 0.4f;
    public float Duration04 = 0.4f;

    public void Init(ScoreAddControl ctr)
    {
        TargetScoreContrl = ctr;
        SelfLabel = GetComponent<UILabel>();
        AlphaTween = gameObject.GetComponent<TweenAlpha>();
        AlphaTween.duration = Duration04;
    }


    public void ResetData(int addScore)
    {
        ScoreCache = addScore;
        SelfLabel.text = "+ "+ ScoreCache+" p";

        transform.localPosition = new Vector3(200, -175, 0);
        transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
        // A fade left running from the last use is stopped, and the label shown again.
        AlphaTween.enabled = false;
        AlphaTween.ResetToBeginning();
        // Each step starts the next one from its completion callback, or through Invoke for the
        // pause, so the steps run one after another.
        SelfTweener = transform.DOScale(new Vector3(4f, 4f, 4), Duration01);
        SelfTweener.OnComplete(_CallBack01);
    }

    private void _CallBack01()
    {
        SelfTweener = transform.DOScale(new Vector3(2, 2, 2), Duration02);
        SelfTweener.OnComplete(_CallBack02);
    }

    private void _CallBack02()
    {
        Invoke("_CallBack03", Duration03);
    }

    private void _CallBack03()
    {
        SelfTweener = transform.DOLocalMove(new Vector3(0, 0, 0), Duration04);
        transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), Duration04);
        SelfTweener.OnComplete(_CallBack04);
        AlphaTween.ResetToBeginning();
        AlphaTween.PlayForward();
    }

    private void _CallBack04()
    {
        // The score label is only updated here, once the effect has reached it.
        TargetScoreContrl.RefreshScore(ScoreCache);
        CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
    }
}
