/*
 * Changes a car body's look as its HP changes and sets its color. SetState maps an HP fraction to
 * one of three entries in BodyStateList, swapping the main sprite and the active broken effect
 * only when the entry changes. CarBase calls SetState from AddHp and FillHp. SetColor reads a
 * color entry for the car's CarID from LocalData and applies it to the material of every child
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Globalization;

/// <summary>
/// 挂载在车体节点的组件,
/// 用于控制车体当前的表现情况
/// 车体根据当前血量动态更换不同的表现,
/// 部件的变更由配置直接控制
/// </summary>
public class CarBodyControl : MonoBehaviour {

    /// <summary>
    /// 车体状态结构体
    /// </summary>
    [System.Serializable]
    public struct BodyOfState
    {
        /// <summary>
        /// 车体主干贴图
        /// </summary>
        public Sprite MainBody;
        /// <summary>
        /// 车体特效物体
        /// </summary>
        public GameObject BrokenEffectObj;
    }
    /// <summary>
    /// 车体状态结构体列表
    /// </summary>
    public List<BodyOfState> BodyStateList;
    /// <summary>
    /// 动态加载的贴图指针
    /// </summary>
    public SpriteRenderer MainBody;
    /// <summary>
    /// 当前车体状态下标
    /// </summary>
    private int CurrentStateIndex;

    /// <summary>
    /// 当前的部件,由车体的状态配置直接控制,直接绑定在车身上
    /// </summary>
    private GameObject CurrentGameObject;
    /// <summary>
    /// 当前绑定的主体
    /// </summary>
    private CarBase SelfCar;
    /// <summary>
    /// 当前车体状态下的损坏特效
    /// </summary>
    private GameObject CurrentBrokenEffect;

    private CarBase _GetCar()
    {
        if (SelfCar == null)
        {
            SelfCar = GetComponentInParent<CarBase>();
        }
        return SelfCar;
    }
    /// <summary>
    /// 设置车体状态,用以区分不同状态表现的区别
    /// </summary>
    /// <param name="HpPercentage">控制车血量.用来动态控制车体的状态</param>
    public void SetState(float HpPercentage)
    {
        // Above 0.6 is state 0, above 0.3 up to 0.6 is state 1, and 0.3 or less is state 2; for
        // example, 0.45 gives 1 and exactly 0.3 gives 2.
        int state = 0;
        if (HpPercentage > 0.6f)
        {
            state = 0;
        }
        else if (HpPercentage <= 0.6f && HpPercentage > 0.3f)
        {
            state = 1;
        }
        else if (HpPercentage <= 0.3f)
        {
            state = 2;
        }
        // CurrentStateIndex starts at 0, so the healthy state is taken as already shown and only a
        // change of band does any work.
        if (state == CurrentStateIndex)
        {
            return;
        }
        // A state with no list entry changes nothing, not even the index, so the switch is tried
        // again on the next call.
        if (state < BodyStateList.Count)
        {
            BodyOfState CurrentState = BodyStateList[state];
            MainBody.sprite = CurrentState.MainBody;
            if (CurrentGameObject)
            {
                if (CurrentGameObject.activeSelf)
                {
                    CurrentGameObject.SetActive(false);
                }
            }
            if (CurrentBrokenEffect != null)
            {
                CurrentBrokenEffect.SetActive(false);
            }
            if (CurrentState.BrokenEffectObj)
            {
                CurrentBrokenEffect = CurrentState.BrokenEffectObj;
                CurrentBrokenEffect.SetActive(true);
            }
            CurrentStateIndex = state;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Init brings a damaged body back to the state-0 look and puts its broken effect away.
        SetState(1f);
        CurrentStateIndex = 0;
        CurrentBrokenEffect = null;
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="colorID">指定颜色的ID</param>
    public void SetColor(int colorID)
    {
        CarBase car = GetComponentInParent<CarBase>();
        if (car == null)
        {
            return;
        }

        string colorInfo = LocalData.GetValue("car", car.GetConfig().CarID.ToString(), "color" + colorID);
        // The entry must have at least three ';'-separated fields: an integer hue, an integer
        // saturation and a float brightness parsed with the invariant culture, as in 10;20;0.5.
        // Reading .material gives each renderer its own material instance.
        string[] info = colorInfo.Split(';');
        int hue = int.Parse(info[0].Trim());
        int saturation = int.Parse(info[1].Trim());
        float brightness = float.Parse(info[2].Trim(), CultureInfo.InvariantCulture);
        print(colorInfo);
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        for (int j = 0; j < renderers.Length; j++)
        {
            renderers[j].material.SetFloat("_Hue", hue);
            renderers[j].material.SetInt("_Saturation", saturation);
            renderers[j].material.SetFloat("_Value", brightness);
        }
    }
}
