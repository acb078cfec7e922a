/*
 * Cooldown kept in a LocalStorageDictInt: Set stores the current second under the key, and the
 * remaining time is counted from it.
 */
using System;

/// <summary>
/// 存档的冷却计时 : 记录开始的时间戳(秒)，重启游戏后依然有效
/// </summary>
public class LSTimer
{
    LocalStorageDictInt _dict;
    string _key;
    int _timeout;

    public LSTimer(LocalStorageDictInt dict, string key, int timeout)
    {
        _dict = dict;
        _key = key;
        _timeout = timeout;
    }

    public void Set()
    {
        _dict[_key] = Timestamp.Second;
    }

    public bool isValid { get { return remaindTime > 0; } }

    /// <summary>
    /// 剩余秒数
    /// </summary>
    public int remaindTime { get { return Math.Max(0, _dict[_key] + _timeout - Timestamp.Second); } }

    /// <summary>
    /// 剩余比例 1 -> 0
    /// </summary>
    public float progress { get { return (float)remaindTime / _timeout; } }
}
