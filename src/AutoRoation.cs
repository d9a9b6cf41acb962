/*
 * Flips the object in two linear DOTween steps of 0.25 s each, about X for FrontAndBack or about Z
 * for LeftAndRight. Play rotates from zero to 180, and the completion of that tween starts the
 * turn to 350. The completion of the second tween calls Stop, which resets the rotation to zero
 * and marks the object free again. The isComplete flag gates Play, so a flip in progress ignores
 * new requests, and _Current carries the chosen axis from Play to the second step.
 */
using UnityEngine;
using DG.Tweening;

public class AutoRoation : MonoBehaviour {

    private DefineEnum.AutoRotaionState _Current;
    /// <summary>
    /// False from Play until Stop; it starts true in Awake so the first Play runs.
    /// </summary>
    bool isComplete;

    public Tweener SelfTweener;

    private void Awake()
    {
        isComplete = true;
    }


    /// <summary>
    /// 调用Stop可以停止
    /// </summary>
    public void Play(DefineEnum.AutoRotaionState state)
    {
        if (!isComplete)
            return;
        isComplete = false;
        _Current = state;

        switch(state)
        {
            case DefineEnum.AutoRotaionState.FrontAndBack:
                SelfTweener = transform.DOLocalRotate(new Vector3(180, 0, 0), 0.25f);
                break;
            case DefineEnum.AutoRotaionState.LeftAndRight:
                SelfTweener = transform.DOLocalRotate(new Vector3(0, 0, 180), 0.25f);
                break;
        }
        if (SelfTweener != null)
        {
            // Reset to zero in the same call that creates the tween, before any frame advances it.
            transform.localRotation = Quaternion.Euler(Vector3.zero);
            SelfTweener.SetEase(Ease.Linear);
            SelfTweener.OnComplete(_FirstCallBack);
        }
     


    }
    void _FirstCallBack()
    {
        switch (_Current)
        {
            case DefineEnum.AutoRotaionState.FrontAndBack:
                SelfTweener = transform.DOLocalRotate(new Vector3(350, 0, 0), 0.25f);
                break;
            case DefineEnum.AutoRotaionState.LeftAndRight:
                SelfTweener = transform.DOLocalRotate(new Vector3(0, 0, 350), 0.25f);
                break;
        }
        if (SelfTweener != null)
        {
            SelfTweener.SetEase(Ease.Linear);
            SelfTweener.OnComplete(Stop);
        }
    }

    /// <summary>
    /// Resets rotation and kills the tween without firing its complete callback, so a stop
    /// during the first step skips the second.
    /// </summary>
    public void Stop()
    {
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        isComplete = true;
        if(SelfTweener != null)
        {
            SelfTweener.Kill();
        }
      
    }
    public bool IsComplete()
    {
        return isComplete;
    }







}
