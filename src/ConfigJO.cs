/*
 * Plain [Serializable] records for rows of JSON config data, with public fields and no logic.
 * BaseJO gives name and index to every row kind except MapJO, UnlockJO, LevelXPJO, RewardJO and
 * BmsLaunchJO. BaseUnlockJO adds unlockValue and disable, which skins, stage items and obstacles
 * inherit.
 */
using System;

/// <summary>
/// 配置表 Resources/Json/*.json 的数据结构 ({"Datas":[...]})
/// </summary>
[Serializable]
public class BaseJO
{
    public string name;
    public int index;
}

[Serializable]
public class BaseUnlockJO : BaseJO
{
    public int unlockValue;
    public bool disable;
}

[Serializable]
public class SkinJO : BaseUnlockJO
{
    /// <summary>
    /// -1 不显示, 1 金币, 2 钻石, 3 视频, 4 合成获得
    /// </summary>
    public int unlockType;
}

[Serializable]
public class BoatSkinJO : SkinJO
{
}

/// <summary>
/// HumanSkinJO derives from BoatSkinJO rather than straight from SkinJO, so any field later added
/// to BoatSkinJO reaches human skins too.
/// </summary>
[Serializable]
public class HumanSkinJO : BoatSkinJO
{
}

[Serializable]
public class StageItemJO : BaseUnlockJO
{
}

[Serializable]
public class ObstacleJO : BaseUnlockJO
{
}

[Serializable]
public class StageJO : BaseJO
{
}

[Serializable]
public class MapJO
{
    public string name;
    public string title;
    public string info;
    public string[] staticObstacles;
}

[Serializable]
public class UnlockJO
{
    public string unlockType;
    public string unlockName;
    public int valueNeeds;
}

[Serializable]
public class LevelXPJO
{
    public int Level;
    public int XP;
}

[Serializable]
public class RewardJO
{
    public int mainType;
    public int subType;
    public int value;
    public int Count;
}

[Serializable]
public class BmsLaunchJO
{
}
