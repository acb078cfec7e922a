/*
 * Fills Game.Instance.ctx with what a stage needs before it is built: the difficulty config, coin
 * values, and the items and obstacles unlocked so far. It also creates PlayerData for the player
 * and each enemy, which StageBuilder later reads along with commonHumanSkinName. Everything runs
 * from the private constructor in a fixed order, because CreateBoatDatas reads the diffCfg chosen
 * first.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class StageIniter
{
    private Data data;
    private ResMgr res;
    private ConfigData cfg;
    private StageContext ctx;

    List<Color> colors;
    Config.DifficultyConfig diffCfg;

    int boatSkinRandomMin, boatSkinRandomMax;
    int humanSkinRandomMin, humanSkinRandomMax;
    public static void Handle()
    {
        new StageIniter();
    }

    StageIniter()
    {
        data = Game.Instance.data;
        res = Game.Instance.res;
        cfg = Game.Instance.cfg;
        ctx = Game.Instance.ctx;

        diffCfg = ctx.diffCfg = GetDiffCfg();

        ctx.bCoin = data.currency.GetStageBigCoinValue();
        ctx.sCoin = data.currency.GetStageSmallCoinValue();
        InitPlayCountDependData(Game.Instance.data.unlock.curValue);
        CreateBoatDatas();
    }

    /// <summary>
    /// Common stages are indexed by the unlock value, and World stages by chapterIndex * 3 +
    /// worldMatchLv, so chapter 2, level 1 gives 7. Any other type yields null, and CreateBoatDatas
    /// then fails when it reads diffCfg.
    /// </summary>
    Config.DifficultyConfig GetDiffCfg()
    {
        switch (ctx.type)
        {
            case StageContext.Type.Common:
                return Config.difficulty_Stage[Game.Instance.data.unlock.curValue];
            case StageContext.Type.World:
                return Config.difficulty_World[ctx.chapterIndex * 3 + ctx.worldMatchLv];
            default:
                break;
        }
        return null;
    }

    void InitPlayCountDependData(int value)
    {
        // An unlockValue equal to value counts as unlocked.
        ctx.items = cfg.item.Where(d => !d.disable && d.unlockValue <= value).ToList();
        ctx.obstacles = cfg.obstacle.Where(d => !d.disable && d.unlockValue <= value).ToList();
    }

    void CreateBoatDatas()
    {
        int ofs = 999;
        // The window is the chosen index ± ofs, clamped to the config arrays. The + 1 is needed
        // because Random.Range on ints excludes the maximum. For example, index 2 of 5 skins gives
        // min 0 and max 5, so any skin from 0 to 4.
        boatSkinRandomMin = Mathf.Max(ctx.boatSkin.index - ofs, 0);
        boatSkinRandomMax = Mathf.Min(ctx.boatSkin.index + ofs, cfg.boatSkin.Length - 1) + 1;
        humanSkinRandomMin = Mathf.Max(ctx.humanSkin.index - ofs, 0);
        humanSkinRandomMax = Mathf.Min(ctx.humanSkin.index + ofs, cfg.humanSkin.Length - 1) + 1;

        ctx.commonHumanSkinName = "0";
        ctx.player = CreatePlayerData();
        ctx.enemys = new List<PlayerData>();

        var startHums = diffCfg.startHumanCounts;
        int count = diffCfg.enemyCount;
        for (int i = 0; i < count; i++)
        {
            // startHumanCounts needs at least enemyCount entries.
            ctx.enemys.Add(CreateEnemyData(startHums[i]));
        }
    }

    PlayerData CreatePlayerData()
    {
        var buffData = data.lsBuff;
        // The crew size is ownHuman, plus 5 with an active humanUp buff, plus the VIP bonus for
        // the current VIP level.
        int humanCount = Config.Stage.ownHuman + (buffData.humanUp.isValid ? 5 : 0) + Config.vipPreHumanUp[data.vipLv.Value];
        PlayerData playerData = new PlayerData()
        {
            isPlayer = true,
            color = RandomColor(),
            name = data.name.Value,
            boatSkinId = ctx.boatSkin.name,
            humanSkinId = ctx.humanSkin.name,
            avatarSp = res.avatarDict[ctx.humanSkin.name],
            startHuman = humanCount,
            buffs = new List<StageItemType>()
        };

        if (buffData.itemSpeed.isValid)
            playerData.buffs.Add(StageItemType.Speed);
        if (buffData.itemShield.isValid)
            playerData.buffs.Add(StageItemType.Shield);
        if (buffData.itemSuperHit.isValid)
            playerData.buffs.Add(StageItemType.SuperHit);

        return playerData;
    }
    /// <summary>
    /// Enemy names and skins are drawn with replacement, so two enemies can share them. Only
    /// colours come from the no-repeat palette.
    /// </summary>
    PlayerData CreateEnemyData(int startHuman)
    {
        string humanSkinId = cfg.humanSkin[Random.Range(humanSkinRandomMin, humanSkinRandomMax)].name;

        return new PlayerData()
        {
            color = RandomColor(),
            name = cfg.names[Random.Range(0, cfg.names.Length)],
            boatSkinId = cfg.boatSkin[Random.Range(boatSkinRandomMin, boatSkinRandomMax)].name,
            humanSkinId = humanSkinId,
            avatarSp = res.avatarDict[humanSkinId],
            startHuman = startHuman
        };
    }
    /// <summary>
    /// Draws a palette colour without replacement and refills the list once it is empty. The first
    /// ten boats, starting with the player, therefore get distinct colours, and later ones may
    /// repeat.
    /// </summary>
    Color RandomColor()
    {
        if (colors == null || colors.Count == 0)
            colors = new List<Color>(colorConfig);

        int index = Random.Range(0, colors.Count);
        Color color = colors[index];
        colors.RemoveAt(index);
        return color;
    }

    /// <summary>
    /// Ten colours that RandomColor copies into its working list.
    /// </summary>
    static readonly Color[] colorConfig = new Color[]
    {
new Color(0.27f,0.45f,0.52f ),
new Color(0.07f,0.62f,0.42f ),
new Color(0.24f,0.65f,0.38f ),
new Color(0.76f,0.40f,0.82f ),
new Color(0.81f,0.33f,0.47f ),
new Color(0.78f,0.31f,0.27f ),
new Color(0.36f,0.44f,0.66f ),
new Color(0.77f,0.38f,0.14f ),
new Color(0.66f,0.56f,0.30f ),
new Color(0.27f,0.58f,0.75f ),
    };
}
