/*
 * Toggles a car's tail flames and spawns its explosion and destruction effects. The accelerator
 * and nitrogen flames exclude each other: turning nitrogen on hides the accelerator and starts the
 * looping nitrogen sound, and turning it off shows the accelerator again. Awake moves every child
 * onto the car's layer, and each effect shown is then set to the effect layer.
 */
using UnityEngine;

public class CarEffectControl : MonoBehaviour
{
    public GameObject Accelerator;      //加速器尾焰
    public GameObject Nitorgen;     //氮气尾焰
    public GameObject Nitorgen02;     //氮气尾焰
    public GameObject DestroyBomb;		//自毁炸弹尸体

    public AudioClip BombAudio;
    public AudioSource NitorgenAudio;

    public GameObject DestroyAnim;		//测试下破坏得动画

    void Awake()
    {
        Transform[] trArr = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trArr.Length; i++)
        {
            trArr[i].gameObject.layer = gameObject.layer;
        }
    }

    /// <summary>
    /// Returning when the state already matches is what stops the mutual calls with
    /// SetNitorgenEffect from looping.
    /// </summary>
    public void SetAcceleratorEffect(bool bDisplay)
    {
        if (Accelerator == null || bDisplay == Accelerator.activeSelf)
            return;

        Accelerator.SetActive(bDisplay);
		Accelerator.layer = DefineLayerName.GetEffectLayer ();
		if (bDisplay)
			SetNitorgenEffect (false);
    }
    public void SetNitorgenEffect(bool bDisplay)
    {
        if (Nitorgen != null && bDisplay != Nitorgen.activeSelf)
        {
            Nitorgen.SetActive(bDisplay);
            Nitorgen.layer = DefineLayerName.GetEffectLayer();
        }

        if (Nitorgen02 != null && bDisplay != Nitorgen02.activeSelf)
        {
            Nitorgen02.SetActive(bDisplay);
			Nitorgen02.layer = DefineLayerName.GetEffectLayer();
        }

        if (bDisplay)
        {
            SetAcceleratorEffect(false);
            if (!NitorgenAudio.isPlaying)
            {
                NitorgenAudio.loop = true;
                NitorgenAudio.Play();
            }
        }
        else
        {
            // Switching nitrogen off always brings the accelerator flame back.
            SetAcceleratorEffect(true);
            if (NitorgenAudio && NitorgenAudio.isPlaying)
            {
                NitorgenAudio.Stop();
            }
        }
    }

	/// <summary>
	/// Order matters: turning nitrogen off re-shows the accelerator, so it must be hidden second.
	/// </summary>
	public void CloseAllTailGas()
	{
		SetNitorgenEffect(false);
		SetAcceleratorEffect(false);
	}

    public void Bomb(Vector3 Pos)
    {
        if (DestroyBomb == null)
        {
            return;
        }

		// A pooled copy is reused by name when there is one; only new copies go under the effect
		// layer.
		GameObject Dot = PrefabRetrieveManager.GetInstance().GetGameObject(DestroyBomb.name);
		if (Dot == null)
		{
			Dot = Instantiate(DestroyBomb);
			Dot.transform.parent = BattleFieldManager.GetInstance().GetEffectLayer().transform;
		}
        DestroyByTime DestroyCom = Dot.GetComponent<DestroyByTime>();
       
        if (DestroyCom == null)
        {
            DestroyCom = Dot.AddComponent<DestroyByTime>();
        }
        DestroyCom.Play();

        if (BombAudio != null)
        {
            BattleFieldManager.GetInstance().PlaySound(BombAudio);
        }

        Dot.layer = DefineLayerName.GetEffectLayer();
        Dot.transform.position = Pos;
    }

	public void DestoryAnim(Vector3 pos)
	{
		if (DestroyAnim == null)
		{
			return;
		}
        //暂不回收 用完自动销毁
        GameObject Dot = Instantiate<GameObject>(DestroyAnim);

        Dot.transform.parent = BattleFieldManager.GetInstance().GetEffectLayer().transform;

        DestroyByTime DestroyCom = Dot.GetComponent<DestroyByTime>();

        if (DestroyCom == null)
        {
            DestroyCom = Dot.AddComponent<DestroyByTime>();
        }

        // Each call makes a new copy that removes itself after 6 seconds.
        DestroyCom.Duration = 6;
        DestroyCom.Play();

		Dot.transform.position = pos;
	}

    void OnDestroy()
    {
    }
}
