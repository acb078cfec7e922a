/*
 * A data holder for one run with a Common or World type, map and scene data, skins, difficulty,
 * two currencies, items, obstacles and the player and enemy records. WorldIndexPage receives one
 * as show data and passes it to Game.GotoStage.
 */
using System.Collections.Generic;
using CurrencyNs;

/// <summary>
/// 一局关卡的上下文
/// </summary>
public class StageContext
{
    public enum Type
    {
        Common,
        World,
    }

    public Type type;
    public bool isTrial;
    public int chapterIndex;
    public int worldMatchLv;
    public MapJO map;
    public StageJO scene;
    public BoatSkinJO boatSkin;
    public HumanSkinJO humanSkin;
    public string commonHumanSkinName;
    public Config.DifficultyConfig diffCfg;
    public Currency bCoin;
    public Currency sCoin;
    public List<StageItemJO> items;
    public List<ObstacleJO> obstacles;
    public PlayerData player;
    public List<PlayerData> enemys;
}
