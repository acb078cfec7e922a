/*
 * Holds every tunable gameplay number as instance fields with defaults and exposes them through
 * static fields that the rest of the game reads. The static constructor builds a default Config
 * and calls Set, so the statics are filled the first time Config is touched. Calling Set on
 * another instance points every static at that instance's objects. The nested classes are
 * Serializable so Unity can serialize them as fields. Debug keeps its own static switches, and Set
 * never touches them.
 */
using System;
using UnityEngine;

/// <summary>
/// 全局配置 : StartUp 上的实例由 Set() 写到静态成员，静态成员的初始值同下面的默认值
/// </summary>
[Serializable]
public class Config
{
    /// <summary>
    /// Shared distance, height and time triple used by the boat knockbacks, coin throws, the pose
    /// water jump, human wave hits and the camera win and lose moves.
    /// </summary>
    [Serializable]
    public class JumpConfig
    {
        public float distance;
        public float height;
        public float time;
    }

    /// <summary>
    /// Per-side settings: Player and Enemy are two separate instances of this type.
    /// </summary>
    [Serializable]
    public class BoatIndepConfig
    {
        public float moveSpeed;
    }

    /// <summary>
    /// Holds one JumpConfig per case: hit by a boat, hit by a wave, hitting an obstacle, dying and
    /// the high jump. In the defaults the last two have distance 0, so only their height and time
    /// differ.
    /// </summary>
    [Serializable]
    public class BoatConfig
    {
        public JumpConfig boatHit;
        public JumpConfig waveHit;
        public JumpConfig obstacle;
        public JumpConfig onDead;
        public JumpConfig highJump;
    }

    /// <summary>
    /// Jump attack settings: three phase times plus a delay, a time scale, distances for up and
    /// down, a height, a rotation switch and a scale applied to the down part.
    /// </summary>
    [Serializable]
    public class JumpAtkConfig
    {
        public float upTime;
        public float stopTime;
        public float downTime;
        public float delayTime;
        public float timeScale;
        public float upDistance;
        public float downDistance;
        public float height;
        public bool useRorate;
        public float downScale;
    }

    /// <summary>
    /// Per-stage layout and spawn numbers; coinMin and coinMax bound the coin jumps, and skyDrop
    /// groups its own settings.
    /// </summary>
    [Serializable]
    public class StageConfig
    {
        public int poolRadius;
        public int ownHuman;
        public int freeHuman;
        /// <summary>
        /// Defaults to 6. DifficultyConfig also carries its own enemyCount for each level, so check
        /// which one the stage reads before changing either.
        /// </summary>
        public int enmey;
        public float waveSize;
        public float waveDelay;
        /// <summary>
        /// Together with coinMax, gives default bounds of distance 2 to 5, height 2 to 4 and time
        /// 0.6 to 1.
        /// </summary>
        public JumpConfig coinMin;
        public JumpConfig coinMax;
        public SkyDropConfig skyDrop;
    }

    [Serializable]
    public class SkyDropConfig
    {
        public float duration;
        public int count;
        public float radius;
        public float height;
        public float interval;
    }

    /// <summary>
    /// Pose settings; jumpWater reuses JumpConfig, and isSwitch defaults to true.
    /// </summary>
    [Serializable]
    public class PoseConfig
    {
        public float jumpInterval;
        public float switchTime;
        public bool isSwitch;
        public JumpConfig jumpWater;
    }

    /// <summary>
    /// flowCycle defaults to 1.2 and flowRange to 0.1. waveHit has the same 1.5 height and 0.5 time
    /// as BoatConfig.waveHit, but distance 5 instead of 8.
    /// </summary>
    [Serializable]
    public class HumanConfig
    {
        public float flowCycle;
        public float flowRange;
        public JumpConfig waveHit;
    }

    /// <summary>
    /// fbDisPreLv scales the cameraLvZoom entries; lvStart defaults to (0, 10, -6).
    /// </summary>
    [Serializable]
    public class CameraConfig
    {
        public float fbDisPreLv;
        public float fbTime;
        public Vector3 lvStart;
        public JumpConfig lvWin;
        public JumpConfig lvLose;
    }

    /// <summary>
    /// lockFrame defaults to 60, lsBuffCd to 3 and boatJumpInHome to true.
    /// </summary>
    [Serializable]
    public class GameConfig
    {
        public int lockFrame;
        public int lsBuffCd;
        public bool boatJumpInHome;
    }

    /// <summary>
    /// One difficulty row. In both default tables startHumanCounts has exactly enemyCount entries,
    /// for example enemyCount 4 with { 1, 2, 2, 3 }, so keep the two matched when editing. Across
    /// the defaults maxAimCount runs from 1 to 3 and atkPercentInNear from 10 to 60.
    /// </summary>
    [Serializable]
    public class DifficultyConfig
    {
        public int enemyCount;
        public int[] startHumanCounts;
        public int maxAimCount;
        public int atkPercentInNear;
    }

    /// <summary>调试开关，默认全关</summary>
    public static class Debug
    {
        /// <summary>
        /// Set does not touch this; these initial values stay until code writes to
        /// Config.Debug.stotage directly.
        /// </summary>
        [Serializable]
        public class StorageDebug
        {
            public int exp = -1;
            public int playCount = -1;
            public int skinUnlockTo = -1;
            public string money = "";
            public string diamond = "";
        }

        /// <summary>
        /// Every Debug field is set by its own static initializer, so calling Set on another
        /// instance leaves them unchanged.
        /// </summary>
        public static bool debugMode = false;
        public static bool skipGuide = false;
        public static bool autoEndStage = false;
        public static StageEndContext.Type autoEndStageType = StageEndContext.Type.Win;
        public static StageItemType itemType = StageItemType.None;
        public static ObstacleType obstacleType = ObstacleType.None;
        public static float expScale = 1;
        public static float moneyScale = 1;
        public static StorageDebug stotage = new StorageDebug();
    }

    /// <summary>
    /// Static access points read by the game. The static constructor fills them before the first
    /// read, and each later Set call points all thirteen at another instance's objects.
    /// </summary>
    public static BoatConfig Boat;
    /// <summary>
    /// Player and Enemy share a type but point at separate objects, with moveSpeed 10 and 9 by
    /// default, so the enemy moves at 0.9 of the player's speed.
    /// </summary>
    public static BoatIndepConfig Player;
    public static BoatIndepConfig Enemy;
    public static JumpAtkConfig JumpAtk;
    public static StageConfig Stage;
    public static PoseConfig Pose;
    public static HumanConfig Human;
    public static CameraConfig Camera;
    public static GameConfig Game;
    /// <summary>
    /// Holds 60 rows by default, so the valid indices are 0 to 59. Index 13 gives enemyCount 5,
    /// startHumanCounts { 2, 3, 3, 4, 4 }, maxAimCount 2 and atkPercentInNear 20. From index 39 on,
    /// startHumanCounts switches in blocks of three between { 7, 8, 8, 9, 9, 10 } and { 6, 7, 7, 8,
    /// 8, 9 }, while atkPercentInNear rises to 50 and stays there.
    /// </summary>
    public static DifficultyConfig[] difficulty_Stage;
    /// <summary>
    /// Holds 30 rows, indexed by chapterIndex * 3 + worldMatchLv, so chapterIndex runs from 0 to 9
    /// and worldMatchLv from 0 to 2. Chapter 2, round 1 gives 2 * 3 + 1 = 7, which is enemyCount 5,
    /// { 4, 5, 5, 6, 6 }, maxAimCount 2 and atkPercentInNear 35. In every chapter the three rounds
    /// have 4, 5 and 6 enemies.
    /// </summary>
    public static DifficultyConfig[] difficulty_World;
    /// <summary>
    /// Six entries for levels 0 to 5, adding two humans per level, so level 3 adds 6.
    /// </summary>
    public static int[] vipPreHumanUp;
    /// <summary>
    /// Five entries from 10 to 18 in steps of 2; entry 2 with the default fbDisPreLv of 1 gives 14.
    /// </summary>
    public static float[] cameraLvZoomMapping;

    /// <summary>
    /// Runs before any static member is first accessed, so the defaults are in place even if no
    /// other instance ever calls Set.
    /// </summary>
    static Config()
    {
        new Config().Set();
    }

    /// <summary>
    /// The default knockbacks grow from boat hit (6, 1, 0.4) to wave hit (8, 1.5, 0.5) to obstacle
    /// (10, 2, 0.5), given as distance, height and time.
    /// </summary>
    public BoatConfig boat = new BoatConfig
    {
        boatHit = new JumpConfig { distance = 6, height = 1, time = 0.4f },
        waveHit = new JumpConfig { distance = 8, height = 1.5f, time = 0.5f },
        obstacle = new JumpConfig { distance = 10, height = 2, time = 0.5f },
        onDead = new JumpConfig { distance = 0, height = 2, time = 1 },
        highJump = new JumpConfig { distance = 0, height = 12, time = 2 },
    };
    public BoatIndepConfig player = new BoatIndepConfig { moveSpeed = 10 };
    public BoatIndepConfig enemy = new BoatIndepConfig { moveSpeed = 9 };
    /// <summary>
    /// The default phases are 0.2 up, 0.1 stop and 0.2 down with a 0.2 delay, plus time scale 1,
    /// distance 3 each way, height 2 and down scale 0.3.
    /// </summary>
    public JumpAtkConfig jumpAtk = new JumpAtkConfig
    {
        upTime = 0.2f,
        stopTime = 0.1f,
        downTime = 0.2f,
        delayTime = 0.2f,
        timeScale = 1,
        upDistance = 3,
        downDistance = 3,
        height = 2,
        useRorate = true,
        downScale = 0.3f,
    };
    /// <summary>
    /// Defaults to poolRadius 35, 3 own and 30 free humans, and 6 enemies.
    /// </summary>
    public StageConfig stage = new StageConfig
    {
        poolRadius = 35,
        ownHuman = 3,
        freeHuman = 30,
        enmey = 6,
        waveSize = 1,
        waveDelay = 1,
        coinMin = new JumpConfig { distance = 2, height = 2, time = 0.6f },
        coinMax = new JumpConfig { distance = 5, height = 4, time = 1 },
        skyDrop = new SkyDropConfig { duration = 10, count = 3, radius = 10, height = 15, interval = 0.3f },
    };
    public PoseConfig pose = new PoseConfig
    {
        jumpInterval = 0.05f,
        switchTime = 0.3f,
        isSwitch = true,
        jumpWater = new JumpConfig { distance = 5, height = 2, time = 0.6f },
    };
    public HumanConfig human = new HumanConfig
    {
        flowCycle = 1.2f,
        flowRange = 0.1f,
        waveHit = new JumpConfig { distance = 5, height = 1.5f, time = 0.5f },
    };
    /// <summary>
    /// The default win and lose camera moves differ mainly in height, 3 against 12, with times 3
    /// and 2.
    /// </summary>
    public CameraConfig camera = new CameraConfig
    {
        fbDisPreLv = 1,
        fbTime = 0.5f,
        lvStart = new Vector3(0, 10, -6),
        lvWin = new JumpConfig { distance = 6, height = 3, time = 3 },
        lvLose = new JumpConfig { distance = 4, height = 12, time = 2 },
    };
    public GameConfig game = new GameConfig
    {
        lockFrame = 60,
        lsBuffCd = 3,
        boatJumpInHome = true,
    };

    /// <summary>关卡难度，按关卡序号（每张地图 6 关，共 10 张地图）</summary>
    public DifficultyConfig[] difficultyStage = new DifficultyConfig[]
    {
            new DifficultyConfig { enemyCount = 3, startHumanCounts = new int[] { 0, 1, 1 }, maxAimCount = 1, atkPercentInNear = 10 },
            new DifficultyConfig { enemyCount = 3, startHumanCounts = new int[] { 0, 1, 1 }, maxAimCount = 1, atkPercentInNear = 10 },
            new DifficultyConfig { enemyCount = 3, startHumanCounts = new int[] { 0, 1, 1 }, maxAimCount = 1, atkPercentInNear = 10 },
            new DifficultyConfig { enemyCount = 3, startHumanCounts = new int[] { 1, 2, 2 }, maxAimCount = 1, atkPercentInNear = 10 },
            new DifficultyConfig { enemyCount = 3, startHumanCounts = new int[] { 1, 2, 2 }, maxAimCount = 1, atkPercentInNear = 10 },
            new DifficultyConfig { enemyCount = 3, startHumanCounts = new int[] { 1, 2, 2 }, maxAimCount = 1, atkPercentInNear = 10 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 1, 2, 2, 3 }, maxAimCount = 2, atkPercentInNear = 15 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 1, 2, 2, 3 }, maxAimCount = 2, atkPercentInNear = 15 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 1, 2, 2, 3 }, maxAimCount = 2, atkPercentInNear = 15 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 2, 3, 3, 4 }, maxAimCount = 2, atkPercentInNear = 15 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 2, 3, 3, 4 }, maxAimCount = 2, atkPercentInNear = 15 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 2, 3, 3, 4 }, maxAimCount = 2, atkPercentInNear = 15 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 2, 3, 3, 4, 4 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 2, 3, 3, 4, 4 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 2, 3, 3, 4, 4 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 3, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 3, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 3, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 4, 5, 5, 6, 6 }, maxAimCount = 3, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 4, 5, 5, 6, 6 }, maxAimCount = 3, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 4, 5, 5, 6, 6 }, maxAimCount = 3, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 4, 5, 5, 6, 6, 7 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 4, 5, 5, 6, 6, 7 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 4, 5, 5, 6, 6, 7 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
    };

    /// <summary>世界赛难度，按 chapterIndex * 3 + worldMatchLv（每章 3 轮，共 10 章）</summary>
    public DifficultyConfig[] difficultyWorld = new DifficultyConfig[]
    {
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 1, 2, 2, 3 }, maxAimCount = 2, atkPercentInNear = 20 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 2, 3, 3, 4, 4 }, maxAimCount = 2, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 3, 4, 4, 5, 5, 6 }, maxAimCount = 3, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 2, 3, 3, 4 }, maxAimCount = 2, atkPercentInNear = 25 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 3, 4, 4, 5, 5 }, maxAimCount = 2, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 4, 5, 5, 6, 6, 7 }, maxAimCount = 3, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 3, 4, 4, 5 }, maxAimCount = 2, atkPercentInNear = 30 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 4, 5, 5, 6, 6 }, maxAimCount = 2, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 5, 6, 6, 7, 7, 8 }, maxAimCount = 3, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 4, 5, 5, 6 }, maxAimCount = 2, atkPercentInNear = 35 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 5, 6, 6, 7, 7 }, maxAimCount = 2, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 6, 7, 7, 8, 8, 9 }, maxAimCount = 3, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 5, 6, 6, 7 }, maxAimCount = 2, atkPercentInNear = 40 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 6, 7, 7, 8, 8 }, maxAimCount = 2, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 7, 8, 8, 9, 9, 10 }, maxAimCount = 3, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 6, 7, 7, 8 }, maxAimCount = 2, atkPercentInNear = 45 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 7, 8, 8, 9, 9 }, maxAimCount = 2, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 8, 9, 9, 10, 10, 11 }, maxAimCount = 3, atkPercentInNear = 55 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 7, 8, 8, 9 }, maxAimCount = 2, atkPercentInNear = 50 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 8, 9, 9, 10, 10 }, maxAimCount = 2, atkPercentInNear = 55 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 9, 10, 10, 11, 11, 12 }, maxAimCount = 3, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 7, 8, 8, 9 }, maxAimCount = 2, atkPercentInNear = 55 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 8, 9, 9, 10, 10 }, maxAimCount = 2, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 9, 10, 10, 11, 11, 12 }, maxAimCount = 3, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 7, 8, 8, 9 }, maxAimCount = 2, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 8, 9, 9, 10, 10 }, maxAimCount = 2, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 9, 10, 10, 11, 11, 12 }, maxAimCount = 3, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 4, startHumanCounts = new int[] { 7, 8, 8, 9 }, maxAimCount = 2, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 5, startHumanCounts = new int[] { 8, 9, 9, 10, 10 }, maxAimCount = 2, atkPercentInNear = 60 },
            new DifficultyConfig { enemyCount = 6, startHumanCounts = new int[] { 9, 10, 10, 11, 11, 12 }, maxAimCount = 3, atkPercentInNear = 60 },
    };

    /// <summary>各 VIP 等级多给的初始人数（0 为非 VIP）</summary>
    public int[] vipHumanUp = new int[] { 0, 2, 4, 6, 8, 10 };

    /// <summary>各造型等级的相机距离（乘 Camera.fbDisPreLv）</summary>
    public float[] cameraLvZoom = new float[] { 10, 12, 14, 16, 18 };

    /// <summary>
    /// Copies references, not values. After Set, editing this instance's nested objects changes
    /// what every static reader sees, and a null field here leaves its static null.
    /// </summary>
    public void Set()
    {
        Boat = boat;
        Player = player;
        Enemy = enemy;
        JumpAtk = jumpAtk;
        Stage = stage;
        Pose = pose;
        Human = human;
        Camera = camera;
        Game = game;
        // The arrays are shared in the same way, so replacing an element of difficultyStage later
        // also changes difficulty_Stage.
        difficulty_Stage = difficultyStage;
        difficulty_World = difficultyWorld;
        vipPreHumanUp = vipHumanUp;
        cameraLvZoomMapping = cameraLvZoom;
    }
}
