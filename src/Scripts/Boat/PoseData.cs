using System;
using UnityEngine;

/// <summary>
/// Where one human stands on the boat (local to the boat's poseRoot or waitRoot) and the clip it plays there.
/// </summary>
[Serializable]
public class PoseData
{
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 scl;
    public string clipName;

    /// <summary>
    /// Json/PoseConfig: the wait places in the order humans fill them, and the formations of pose levels 1, 2, ... each larger than the last.
    /// </summary>
    [Serializable]
    class PoseConfig
    {
        public PoseData[] wait;
        public PoseGroupData[] groups;
    }

    /// <summary>
    /// The pose levels from 0 (nobody in formation) up, linked by prev/next; the last level's next has a size no count reaches.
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
        last.next = new PoseGroupData() { datas = last.datas, size = int.MaxValue, prev = last };
        return grps;
    }
}
