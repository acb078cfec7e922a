using System;

/// <summary>
/// The formation of one pose level: size humans at datas; prev/next are the levels below and above.
/// </summary>
[Serializable]
public class PoseGroupData
{
    public PoseData[] datas;
    [NonSerialized] public int size;
    [NonSerialized] public PoseGroupData prev;
    [NonSerialized] public PoseGroupData next;
}
