using UnityEngine;
using System.Runtime.CompilerServices;

namespace ActiveBattle
{
    /// <summary>
    /// 玩法1当前出牌类型
    /// </summary>
    public enum Active01ItemType
    {
        /// <summary>
        /// 宝石
        /// </summary>
        宝石 = 0,

        /// <summary>
        /// 炸弹
        /// </summary>
        炸弹 = 1
    }

    /// <summary>
    /// Default value of a field of this type is Front, being member 0.
    /// </summary>
    public enum enMoveType
    {
        Front,
        Back,
        Stop
    }

}
