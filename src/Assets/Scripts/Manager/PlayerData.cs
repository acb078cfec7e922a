/*
 * A plain record with no logic; StageContext holds one for the player and a list of them for the
 * enemies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一条船(玩家或敌人)在关卡中的数据
/// </summary>
public class PlayerData
{
    public bool isPlayer;
    public string name;
    public Color color;
    public Sprite avatarSp;
    public string boatSkinId;
    public string humanSkinId;
    public int startHuman;
    public int killCount;
    public List<StageItemType> buffs;
}
