/*
 * A component with no behaviour for one wheel slot. It holds the slot's reward Type (coin, diamond
 * or chest, each with an S, M or L member) and a percent value.
 */
using UnityEngine;

/// <summary>
/// 转盘上的一格
/// </summary>
public class LotteryItem : MonoBehaviour
{
    public enum Type
    {
        CoinS,
        CoinM,
        CoinL,
        DiamS,
        DiamM,
        DiamL,
        ChestS,
        ChestM,
        ChestL,
    }

    public Type type;
    public float percent;
}
