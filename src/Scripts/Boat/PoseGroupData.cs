/*
 * Holds one level's poses. Only datas is read from JSON; size, prev and next are [NonSerialized]
 * and are filled in by PoseData.NonSerialize.
 */
using System;

/// <summary>
/// 一个造型等级的站位，prev/next 为上下一级
/// </summary>
[Serializable]
public class PoseGroupData
{
    public PoseData[] datas;
    [NonSerialized] public int size;
    [NonSerialized] public PoseGroupData prev;
    [NonSerialized] public PoseGroupData next;
}
