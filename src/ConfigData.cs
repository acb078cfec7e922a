/*
 * Loads the game's tables from JSON text assets under Resources/Json once, in the constructor, and
 * exposes them as public arrays or lists. Three private helpers share the same load-and-parse
 * step. ReadConfig also stamps each element with its array position, which is why it only accepts
 * BaseJO types.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigData
{
    public string[] names;
    public BoatSkinJO[] boatSkin;
    public HumanSkinJO[] humanSkin;
    public HumanSkinJO[] humanSkinEx;
    public StageItemJO[] item;
    public ObstacleJO[] obstacle;
    public StageJO[] stage;
    public List<LevelXPJO> exp;
    public RewardJO[] reward;
    public UnlockJO[] unlockJO;
    public MapJO[] mapJO;

    public ConfigData()
    {
        // The names asset is plain comma-separated text rather than JSON, so it is split instead
        // of parsed.
        names = Resources.Load<TextAsset>("Json/Names").text.Split(',');
        boatSkin = ReadConfig<BoatSkinJO>("BoatSkin_Megre");
        humanSkin = ReadConfig<HumanSkinJO>("HumanSkin");
        humanSkinEx = ReadConfig<HumanSkinJO>("ExHumanSkin");
        item = ReadConfigArray<StageItemJO>("StageItem");
        obstacle = ReadConfigArray<ObstacleJO>("Obstacle");
        stage = ReadConfig<StageJO>("Stage");
        exp = ReadConfigList<LevelXPJO>("levelXP");
        // The null at slot 0 shifts every row up by one, so exp[n] is the row for level n;
        // LvCtrler starts at lv 1 and reads config[lv], so without this the first row would be
        // skipped.
        exp.Insert(0, null);
        reward = ReadConfigArray<RewardJO>("reward");
        unlockJO = ReadConfigArray<UnlockJO>("Unlock");
        mapJO = ReadConfigArray<MapJO>("Map");
    }

    private List<T> ReadConfigList<T>(string path)
    {
        return JSON.Parse<List<T>>(Resources.Load<TextAsset>("Json/" + path).text);
    }

    private T[] ReadConfigArray<T>(string path)
    {
        return JSON.Parse<T[]>(Resources.Load<TextAsset>("Json/" + path).text);
    }

    private T[] ReadConfig<T>(string path) where T : BaseJO
    {
        var items = JSON.Parse<T[]>(Resources.Load<TextAsset>("Json/" + path).text);
        for (int i = 0; i < items.Length; i++)
        {
            // The index matches the parse order, e.g. the third skin in the file gets index 2.
            items[i].index = i;
        }
        return items;
    }
}
