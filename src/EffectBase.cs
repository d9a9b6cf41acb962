using UnityEngine;

/// <summary>
/// 特效 基类
/// </summary>
public abstract class EffectBase : MonoBehaviour
{
	/// <summary>
	/// 存活时间
	/// </summary>
	public float LiveTime;

	/// <summary>
    /// 重置数据
	/// </summary>
    public abstract void ResetData();

	/// <summary>
	/// 播放
	/// </summary>
	/// <param name="IsLimit"> IsLimit 喷散角度是否受限制,是否是向上喷散</param>
	public abstract void Play(bool IsLimit,float playLevel=1);

	/// <summary>
	/// 对象到期后销毁
	/// </summary>
	protected abstract void ToDestroy();
}
