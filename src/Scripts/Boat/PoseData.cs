/*
 * Reads the boat pose layout from JSON. NonSerialize fills the private PoseConfig with
 * JsonUtility, returns the wait poses through its out parameter and turns the groups into a chain
 * of levels. An empty level goes in front, each level's size is its pose count, and prev and next
 * link neighbours.
 */
using System;
using UnityEngine;

/// <summary>
/// 船上一个人的站位（poseRoot 或 waitRoot 下的本地坐标）和动作
/// </summary>
[Serializable]
public class PoseData
{
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 scl;
    public string clipName;

    /// <summary>
    /// Json/PoseConfig : 等待位（按上船顺序）和各造型等级的站位
    /// </summary>
    [Serializable]
    class PoseConfig
    {
        public PoseData[] wait;
        public PoseGroupData[] groups;
    }

    /// <summary>
    /// 造型等级，从 0 级（没有人）起用 prev/next 相连，最后一级的 next 永远达不到
    /// </summary>
    public static PoseGroupData[] NonSerialize(string json, out PoseData[] waitConfig)
    {
        var cfg = JsonUtility.FromJson<PoseConfig>(json);
        waitConfig = cfg.wait;

        var grps = new PoseGroupData[cfg.groups.Length + 1];
        grps[0] = new PoseGroupData() { datas = new PoseData[0] };
        Array.Copy(cfg.groups, 0, grps, 1, cfg.groups.Length);
        for (int i = 0; i < grps.Length; i++)
        {
            grps[i].size = grps[i].datas.Length;
            if (i > 0)
            {
                grps[i].prev = grps[i - 1];
                grps[i - 1].next = grps[i];
            }
        }
        var last = grps[grps.Length - 1];
        // The cap level shares the last level's poses and is reachable only through next, not from
        // the returned array. With three JSON groups, the array holds four levels with sizes 0 and
        // then the three pose counts.
        last.next = new PoseGroupData() { datas = last.datas, size = int.MaxValue, prev = last };
        return grps;
    }
}
