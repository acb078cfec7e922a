/*
 * Builds the player's saved state at startup and holds the reward lookup, level tracking and
 * unlock tracking built on that state. Data's constructor creates each stored value, most of them
 * bound to the shared BlackBoard, then applies debug overrides. It then gives exp to LvCtrler and
 * playCount to UnlockCtrler, so both controllers start from the final stored values. CurrencyModel
 * owns gold and diamond storage, kept as number strings, and the stage payout formulas that scale
 * total profit. LSBuff builds six buff timers on the same saved timer dictionary that holds
 * createDate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CurrencyNs;
using UnityEngine;
using Debug = Config.Debug;

/// <summary>
/// Container for every saved value; DeleteAllDatas and LogAllDatas find the values by reflecting
/// over this class's public fields.
/// </summary>
public class Data
{
    public LocalStorageString UID;
    public LvCtrler lv;
    public UnlockCtrler unlock;
    public LSBuff lsBuff;
    public CurrencyModel currency;
    public LocalStorageBBInt exp;
    public CurrencyModel.LSBB diam;
    public CurrencyModel.LSBB gold;
    public LocalStorageBBInt vipLv;
    public ObservableLSString guideStep;
    public LocalStorageBBInt keyCount;
    public LocalStorageBBInt playCount;
    public LocalStorageBBInt lastClearCpt;
    public LocalStorageBBString name;
    public LocalStorageBBBool isVvip;
    public LocalStorageBBBool isCptUp;
    public Observable<bool> isStage;
    public LocalStorageBBBool isSound;
    public LocalStorageBBBool isVibrate;
    public LocalStorageBBBool firstJumpTycoon;
    public LocalStorageBBBool isLeavingToTycoon;
    public LocalStorageBBString lastUnlockItemName;
    public LocalStorageBBString usingBoatName;
    public LocalStorageBBString usingHumanName;
    public LocalStorageDictBool unlockBoatSkins;
    public LocalStorageDictBool unlockHumanSkins;
    public LocalStorageDictBool finishWorldMatchChapter;
    public LocalStorageDictInt timerDict;
    public BBCache<BmsLaunchJO> bmsLaunchConfig;

    public Data(BlackBoard bb, ConfigData cfg)
    {
        // The "-" default marks a UID that was never saved: the first launch replaces it with the
        // device identifier, and later launches keep it.
        UID = new LocalStorageString("UID", "-");
        if (UID.Value == "-")
        {
            UID.Value = SystemInfo.deviceUniqueIdentifier;
        }

        // exp is created before lv is built further down, because LvCtrler.Init reads exp.Value.
        exp = new LocalStorageBBInt(bb, "exp", 0);
        currency = new CurrencyModel(bb, cfg);
        // diam and gold are references to the currency model's own fields, so both names reach the
        // same stored object.
        diam = currency.diam;
        gold = currency.gold;
        vipLv = new LocalStorageBBInt(bb, "vipLv", 0);
        guideStep = new ObservableLSString("guideStep", "");
        keyCount = new LocalStorageBBInt(bb, "keyCount", 0);
        playCount = new LocalStorageBBInt(bb, "playCount", 0);
        name = new LocalStorageBBString(bb, "name", "玩家");
        isVvip = new LocalStorageBBBool(bb, "isVvip", false);
        isCptUp = new LocalStorageBBBool(bb, "isCptUp", false);
        // isStage is an in-memory observable with no storage, so it starts false on every launch.
        isStage = new Observable<bool>(false, "isStage");
        isSound = new LocalStorageBBBool(bb, "isSound", true);
        isVibrate = new LocalStorageBBBool(bb, "isVibrate", true);
        firstJumpTycoon = new LocalStorageBBBool(bb, "firstJumpTycoon", false);
        isLeavingToTycoon = new LocalStorageBBBool(bb, "isLeavingToTycoon", false);
        lastUnlockItemName = new LocalStorageBBString(bb, "lastUnlockItemName", "");
        bmsLaunchConfig = new BBCache<BmsLaunchJO>(bb, "bmsLaunchConfig", new BmsLaunchJO());
        finishWorldMatchChapter = new LocalStorageDictBool("finishWorldMatchChapter", false);
        // Missing keys read as -1, which is how createDate detects a first run below.
        timerDict = new LocalStorageDictInt("timerDict", -1);
        // This check must come after timerDict is created, since createDate reads and writes
        // through it.
        if (createDate == -1)
        {
            createDate = Timestamp.Day;
        }

        // The buff timers get the same dictionary that holds createDate.
        lsBuff = new LSBuff(timerDict);

        #region debug mode

        // The debug overrides run before lv and unlock are built, so both controllers start from
        // the overridden exp and playCount; a setting of -1 or an empty string is skipped.
        if (Debug.debugMode)
        {
            if (Debug.stotage.exp != -1)
            {
                exp.Value = Debug.stotage.exp;
            }

            if (Debug.stotage.money != "")
            {
                gold.Value = Currency.Parse(Debug.stotage.money);
            }

            if (Debug.stotage.diamond != "")
            {
                diam.Value = Currency.Parse(Debug.stotage.diamond);
            }

            if (Debug.stotage.playCount != -1)
            {
                playCount.Value = Debug.stotage.playCount;
            }
        }

        #endregion

        // lv starts at 1 with the whole stored exp as curExp, and Init rolls it up through the
        // level table.
        lv = new LvCtrler
        {
            exp = exp,
            config = cfg.exp
        };
        lv.Init();
        // UnlockCtrler reads playCount in its constructor, so it is built after the debug
        // override.
        unlock = new UnlockCtrler(cfg, this);
        // These calls run last, after lv and unlock are assigned.
        Model.OnData(this, bb, cfg);
        LotteryPanel.InitData();
        SignInPanel.InitData();
    }

    /// <summary>
    /// Day stamp of the first run, kept in timerDict under "createDate"; it reads -1 until the
    /// constructor sets it.
    /// </summary>
    public int createDate
    {
        get { return timerDict["createDate"]; }
        private set { timerDict["createDate"] = value; }
    }


    string InitRandomUID()
    {
        var baseStr = "";
        var key = "";
        //添加 0-9 
        for (var i = 0; i < 10; i++) baseStr += i;
        //添加A-Z
        for (var i = 65; i < 91; i++) baseStr = baseStr + Convert.ToChar(i);
        //添加a-z
        for (var i = 97; i < 123; i++) baseStr = baseStr + Convert.ToChar(i);
        // Builds a 16-character key, drawing each character uniformly from the 62 digits and ASCII
        // letters collected above.
        for (var i = 0; i < 16; i++)
        {
            key = key + baseStr[UnityEngine.Random.Range(0, baseStr.Length)];
        }

        return key;
    }

    #region 钱数方法

    /// <summary>
    ///     获取排名金币
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public Currency GetRankCoin(int rank)
    {
        // The rank row is matched against rank, base rows against value 0 (the default) and kill
        // rows against -1, and the sum is scaled by Debug.moneyScale.
        return (Currency) (GetReward(1, rank, -1) * Debug.moneyScale);
    }

    /// <summary>
    ///     获取击杀金币
    /// </summary>
    /// <param name="killCount"></param>
    /// <returns></returns>
    public Currency GetSkillCoin(int killCount)
    {
        // Rank and base are passed as -1, so those subtypes add only from rows whose value is -1,
        // and the kill row matches killCount.
        return (Currency) (GetReward(1, -1, killCount, -1) * Debug.moneyScale);
    }

    public Currency GetCoin(int rank, int killCount)
    {
        // Sums the base row with value 0, the row for this rank and the row for this kill count,
        // then scales the total by Debug.moneyScale.
        return (Currency) (GetReward(1, rank, killCount) * Debug.moneyScale);
    }

    public int GetExp(int rank, int killCount)
    {
        // Same lookup with main type 2, scaled by Debug.expScale and truncated to int.
        return (int) (GetReward(2, rank, killCount) * Debug.expScale);
    }

    /// <summary>
    ///     reward
    /// </summary>
    /// <param name="sub2Value_Rank"> 排名用</param>
    /// <param name="sub3Value_KC"></param>
    /// <param name="main"></param>
    /// <returns></returns>
    private int GetReward(int main, int sub2Value_Rank, int sub3Value_KC, int sub1Value_Cmn = 0)
    {
        // Reads the table through the Game singleton rather than a passed-in ConfigData, so Game's
        // cfg must already be set when any reward is requested.
        var reward = SingletonMono<Game>.Instance.cfg.reward;
        var baseValue = 0;
        var rankValue = 0;
        var killValue = 0;

        // Scans the whole table for rows of the main type. Each matching row overwrites its slot,
        // so with duplicate rows the last one wins, and any subtype with no match adds 0. Example:
        // main 1, rank 2, kills 3, with rows (sub 1, value 0, 100), (sub 2, value 2, 50) and (sub
        // 3, value 3, 30), gives 100 + 50 + 30 = 180.
        foreach (var r in reward)
        {
            if (r.mainType != main) continue;
            switch (r.subType)
            {
                // 基础
                case 1:
                    // Here continue skips to the next row of the foreach; it does not just leave
                    // the switch.
                    if (r.value != sub1Value_Cmn) continue;
                    baseValue = r.Count;
                    break;
                case 2:
                    if (r.value != sub2Value_Rank) continue;
                    rankValue = r.Count;
                    break;
                case 3:
                    if (r.value != sub3Value_KC) continue;
                    killValue = r.Count;
                    break;
            }
        }

        return baseValue + rankValue + killValue;
    }

    #endregion

    #region 重置所有变量

    public void DeleteAllDatas()
    {
        // Calls a public parameterless Reset on every public field whose runtime type has one,
        // found by reflection. Null fields and types without such a method are skipped, so a new
        // saved value is cleared only if it is a public field of Data and has Reset().
        var args = new object[] { };
        var fields = typeof(Data).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            var value = fields[i].GetValue(this);
            if (value == null)
            {
                continue;
            }

            var method = value.GetType().GetMethod("Reset");
            if (method == null)
            {
                continue;
            }

            if (method.GetParameters().Length != 0)
            {
                continue;
            }

            method.Invoke(value, args);
        }
    }

    public void LogAllDatas()
    {
        var fields = typeof(Data).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            var value = fields[i].GetValue(this);
            if (value == null)
            {
                continue;
            }

            if (value.GetType().GetProperty("Value") == null)
            {
                continue;
            }
        }
    }

    #endregion
}

#region other

/// <summary>
/// Owns the two stored currencies and the stage payout formulas. Each payout multiplies MegreMode's
/// total profit, so that manager must exist before any payout is asked for.
/// </summary>
public class CurrencyModel
{
    public LSBB diam;
    public LSBB gold;

    public CurrencyModel(BlackBoard bb, ConfigData cfg)
    {
        // New players start with 0 diamonds and 5000 gold.
        diam = new LSBB(bb, "diam", (Currency) 0);
        gold = new LSBB(bb, "gold", (Currency) 5000);
    }

    /// <summary>
    /// Any type other than Gold maps to diamonds.
    /// </summary>
    public LSBB GetLSBB(Type type) => type == Type.Gold ? gold : diam;
    public static string GetName(Type type) => type == Type.Gold ? "金币" : "钻石";

    /// <summary>
    ///     拿金币，2.5倍浮动10%
    /// </summary>
    /// <returns></returns>
    public Currency GetChestOpenGold()
    {
        // Profit × 2.5 × a random factor in [0.9, 1.1]; e.g. a profit of 1000 pays between 2250
        // and 2750.
        return MegreMode.Mgr.Instance.model.totleProfit.Value *
               (Megre.stageChestGoldCoef * UnityEngine.Random.Range(0.9f, 1.1f));
    }

    public Currency GetStageBigCoinValue()
    {
        // The coefficient is truncated to int before multiplying: 1f gives exactly the profit, and
        // a fractional value would lose its fraction.
        return MegreMode.Mgr.Instance.model.totleProfit.Value * (int) Megre.stageBigCoinCoef;
    }

    public Currency GetStageSmallCoinValue()
    {
        // With the 0.5 coefficient this is half the total profit.
        return MegreMode.Mgr.Instance.model.totleProfit.Value * Megre.stageSmallCoinCoef;
    }

    public Currency GetWorldMatchWinGold()
    {
        // The rank-0 payout for both rankings: profit × (1 × 1) + profit × (1.5 × 1) = 2.5 ×
        // profit.
        return GetStageTotleRankGold(0) + GetStageKillRankGold(0);
    }

    public Currency GetStageTotleRankGold(int rank)
    {
        // rank selects a multiplier from stageGoldCoef, with 0 as first place; e.g. rank 2 pays
        // profit × 1 × 0.7.
        return MegreMode.Mgr.Instance.model.totleProfit.Value *
               (Megre.stageRankGoldCoef * Megre.stageGoldCoef[rank]);
    }

    public Currency GetStageKillRankGold(int rank)
    {
        return MegreMode.Mgr.Instance.model.totleProfit.Value *
               (Megre.stageKillGoldCoef * Megre.stageGoldCoef[rank]);
    }

    public Currency GetCptUnlockDiam()
    {
        // The diamond cost for the current chapter comes from the map index derived from play
        // count, looked up in a one-entry table of 900.
        return cptUnlockDiams[SingletonMono<Game>.Instance.data.unlock.curMapIndex];
    }

    private static readonly ConfigArray<Currency> cptUnlockDiams = new ConfigArray<Currency>(new Currency[]
    {
        (Currency) 900
    });

    /// <summary>
    /// Stores a Currency in PlayerPrefs as a number string, under the given name with "_Crcy"
    /// appended; the one-argument constructor defaults to 0.
    /// </summary>
    public class LS : LocalStorageT<Currency>
    {
        public LS(string name) : this(name, (Currency) 0)
        {
        }

        public LS(string name, Currency defaultValue) : base(name + "_Crcy", defaultValue)
        {
        }

        protected override Currency GetPrefs() => Currency.ParseFromNum(PlayerPrefs.GetString(_name));
        protected override void SetPrefs(Currency value) => PlayerPrefs.SetString(_name, value.ToNumString());
    }

    /// <summary>
    /// BlackBoard-bound wrapper whose backing store comes from CreateLS, so the value persists
    /// through LS's number-string format.
    /// </summary>
    public class LSBB : LocalStorageBB<Currency, LS>
    {
        public LSBB(BlackBoard bb, string name) : this(bb, name, (Currency) 0)
        {
        }

        public LSBB(BlackBoard bb, string name, Currency defaultValue) : base(bb, name, defaultValue)
        {
        }

        protected override LS CreateLS(string name, Currency defaultValue) => new LS(name, defaultValue);
    }

    public enum Type
        { Gold, Diam }

    public class Megre
    {
        public static float stageBigCoinCoef = 1f;
        public static float stageSmallCoinCoef = 0.5f;
        public static float stageChestGoldCoef = 2.5f;
        public static float stageRankGoldCoef = 1f;
        public static float stageKillGoldCoef = 1.5f;

        /// <summary>
        /// Per-rank multipliers, from 1 for first place down to 0 for the eleventh entry.
        /// </summary>
        public static ConfigArray<float> stageGoldCoef = new ConfigArray<float>(new float[]
        {
            1, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0.1f, 0f
        });
    }
}

public class LSBuff
{
    public LSTimer megreAuto;
    public LSTimer megreSpeed;
    public LSTimer humanUp;
    public LSTimer itemSpeed;
    public LSTimer itemShield;
    public LSTimer itemSuperHit;

    public LSBuff(LocalStorageDictInt timerDict)
    {
        // lsBuffCd is multiplied by 60 and truncated, so 5 becomes 300; all six timers share this
        // timeout and the dictionary passed in.
        var timeout = (int) (Config.Game.lsBuffCd * 60f);
        megreAuto = new LSTimer(timerDict, "megreAuto", timeout);
        megreSpeed = new LSTimer(timerDict, "megreSpeed", timeout);
        humanUp = new LSTimer(timerDict, "humanUp", timeout);
        itemSpeed = new LSTimer(timerDict, "itemSpeed", timeout);
        itemShield = new LSTimer(timerDict, "itemShield", timeout);
        itemSuperHit = new LSTimer(timerDict, "itemSuperHit", timeout);
    }
}

/// <summary>
/// Splits the stored total exp into a level and progress inside it. config[lv].XP is the amount
/// needed to leave level lv, and lv only ever moves upward.
/// </summary>
public class LvCtrler
{
    public int lv = 1;
    public List<LevelXPJO> config;
    public LocalStorageBBInt exp;
    /// <summary>
    /// lvExp is the XP of the current level's row, curExp the XP gathered inside that level, and
    /// next what is still missing.
    /// </summary>
    public int lvExp;
    public int curExp;
    public int next;

    /// <summary>
    /// next drops to 0 or below when the table runs out or when a row has no positive XP.
    /// </summary>
    public bool isMaxLv => next <= 0;

    public float percent
    {
        get
        {
            if (next > 0)
            {
                // Fraction of the current level completed; at max level this reports 1.
                return (float) curExp / lvExp;
            }

            return 1;
        }
    }

    public override string ToString()
    {
        return exp + " | " + curExp + "/" + lvExp + " | " + next + " > lv." + lv;
    }

    public void Init()
    {
        curExp = exp.Value;
        Roll();
    }

    void Roll()
    {
        // Subtracts the current level's XP for as long as curExp covers it. It stops at the end of
        // the table, at a row with XP of 0 or less, or when curExp falls short. Example: rows
        // [null, 100, 200] with curExp 250 at lv 1: 250 − 100 = 150, lv 2; 150 < 200 stops, so
        // next = 50.
        while (true)
        {
            if (lv >= config.Count)
            {
                break;
            }

            lvExp = config[lv].XP;
            if (lvExp <= 0 || curExp < lvExp)
            {
                break;
            }

            curExp -= lvExp;
            lv++;
        }

        next = lvExp - curExp;
    }

    public bool AddExp(int addedExp)
    {
        var oldLv = lv;
        // The in-memory progress and the saved total rise together; a negative amount lowers
        // curExp, but Roll never lowers lv.
        curExp += addedExp;
        exp.Value += addedExp;
        Roll();
        // True when at least one level was gained.
        return oldLv != lv;
    }
}

/// <summary>
/// Tracks progress by play count: every 6 plays form one map, and each skin, item or obstacle
/// counts as unlocked once the count reaches its valueNeeds. It merges the unlock table into the
/// config arrays and keeps per-type Facades plus datas, a table keyed by required count.
/// </summary>
public class UnlockCtrler
{
    public const int CountPreStage = 6;

    static UnlockCtrler _instance;

    public Dictionary<int, MapData> datas = new Dictionary<int, MapData>();
    private ConfigData configs;

    public Facade<HumanSkinJO> human = new Facade<HumanSkinJO>();
    public Facade<StageItemJO> item = new Facade<StageItemJO>();
    public Facade<ObstacleJO> obstacle = new Facade<ObstacleJO>();
    public Dictionary<string, StageJO> stage = new Dictionary<string, StageJO>();
    private int _playCount;
    private int _maxValue;
    private LocalStorageDictInt world;

    public int maxValue => _maxValue;
    public int curValue => _playCount;
    public int curTotlePointUI => _playCount + 1;
    /// <summary>
    /// Example: a playCount of 13 gives map 2, point 1 and UI number 14.
    /// </summary>
    public int curMapIndex => _playCount / CountPreStage;
    public int curPointIndex => _playCount % CountPreStage;

    public MapData curData
    {
        get
        {
            MapData data;
            // Null unless some entry unlocks at exactly the current count.
            datas.TryGetValue(_playCount, out data);
            return data;
        }
    }

    public MapJO curMapJo => Util.List.GetIndexOrLast(configs.mapJO, curMapIndex);

    /// <summary>
    /// The Dictionary indexer throws if no stage carries the current map's name.
    /// </summary>
    public StageJO curStageJo => stage[curMapJo.name];

    public void ValidPlay()
    {
        // The stored count goes up first, and On_playCount_VC copies it into _playCount. A point
        // index of 0 therefore means a new map was just entered (e.g. 11 → 12), and isCptUp is
        // saved for CheckCptUp.
        SingletonMono<Game>.Instance.data.playCount.Value++;
        if (curPointIndex == 0)
        {
            SingletonMono<Game>.Instance.data.isCptUp.Value = true;
        }
    }

    /// <summary>
    /// Consumes the flag: returns true once after it is set, then clears it.
    /// </summary>
    public bool CheckCptUp()
    {
        if (!SingletonMono<Game>.Instance.data.isCptUp.Value)
        {
            return false;
        }

        SingletonMono<Game>.Instance.data.isCptUp.Value = false;
        return true;
    }

    public UnlockCtrler(ConfigData configs, Data data)
    {
        _instance = this;
        this.configs = configs;
        // _playCount is read before On_playCount_VC is registered through OnAndInit.
        _playCount = data.playCount.Value;
        data.playCount.OnAndInit(On_playCount_VC);

        // MixDatas runs after _playCount is set, because each MapData takes its first unlock state
        // from curValue.
        MixDatas(configs.unlockJO);
        this.stage = Util.List.ToDict(configs.stage, stage => stage.name);
    }

    /// <summary>
    /// Only the datas entry whose required count equals the new count is refreshed; the others keep
    /// their earlier isUnlock.
    /// </summary>
    void On_playCount_VC(object nv, object ov)
    {
        _playCount = (int) nv;
        MapData data;
        if (!datas.TryGetValue(_playCount, out data))
        {
            return;
        }

        data.Update(_playCount);
    }

    void MixDatas(UnlockJO[] jos)
    {
        // Groups unlock rows by type, then by name. Only Human, Item and Obstacle are merged;
        // other types fall through the switch.
        var group = Util.List.ToDictDict(jos, jo => jo.unlockType, jo => jo.unlockName);
        foreach (var kv in group)
        {
            switch (kv.Key)
            {
                case UnlockConfigType.Human:
                    MixData(kv.Value, ref configs.humanSkin, human);
                    break;
                case UnlockConfigType.Item:
                    MixData(kv.Value, ref configs.item, item);
                    break;
                case UnlockConfigType.Obstacle:
                    MixData(kv.Value, ref configs.obstacle, obstacle);
                    break;
            }
        }
    }

    /// <summary>
    /// For each unlock row whose name matches a config entry, copies valueNeeds onto that entry and
    /// raises _maxValue when needed. It then records the entry in the facade and in datas. Finally
    /// the config array is replaced with only the matched entries, in facade order, so entries
    /// without an unlock row drop out of ConfigData.
    /// </summary>
    void MixData<T>(
        Dictionary<string, UnlockJO> fromJoDict,
        ref T[] toJos, Facade<T> facade, bool isJoinToDatas = true
    ) where T : BaseUnlockJO
    {
        var toDict = Util.List.ToDict(toJos, jo => jo.name);
        foreach (var kv in fromJoDict)
        {
            T jo;
            if (toDict.TryGetValue(kv.Key, out jo))
            {
                jo.unlockValue = kv.Value.valueNeeds;
                if (jo.unlockValue > _maxValue)
                    _maxValue = jo.unlockValue;

                facade.dict[kv.Key] = jo;
                facade.list.Add(jo);
                var data = new MapData(kv.Value, jo, curValue);
                facade.datas[kv.Key] = data;
                if (isJoinToDatas)
                {
                    // datas holds one MapData per required count, so a later entry with the same
                    // valueNeeds replaces an earlier one.
                    datas[jo.unlockValue] = data;
                }
            }
        }

        toJos = facade.list.ToArray();
    }

    void HandleMapJo(MapJO[] maps, ref StageJO[] stages)
    {
        this.stage = Util.List.ToDict(stages, stage => stage.name);
        Util.List.ToDict(maps, map => map.name);
    }

    public class UnlockConfigType
    {
        public const string Human = "Human";
        public const string Item = "Item";
        public const string Obstacle = "Obstacle";
        public const string Stage = "Stage";
    }

    /// <summary>
    /// Per-type store: lookup by name through dict and datas, plus a list kept in merge order.
    /// </summary>
    public class Facade<T>
    {
        public JsDict<MapData> datas = new JsDict<MapData>();
        public JsDict<T> dict = new JsDict<T>();
        public List<T> list = new List<T>();
    }

    /// <summary>
    /// Pairs one unlock row with its config entry; e.g. valueNeeds 12 with a count of 12 is
    /// unlocked.
    /// </summary>
    public class MapData
    {
        public int valueNeeds;
        public string unlockType;
        public string unlockName;
        public UnlockJO map;
        public BaseUnlockJO jo;
        public bool isUnlock; // 针对 curValue 值的解锁

        public MapData(UnlockJO map, BaseUnlockJO jo, int curUnlockValue)
        {
            this.jo = jo;
            this.map = map;
            this.valueNeeds = map.valueNeeds;
            this.unlockType = map.unlockType;
            this.unlockName = map.unlockName;
            this.isUnlock = curUnlockValue >= valueNeeds;
        }

        public void Update(int curUnlockValue)
        {
            // Recomputed from scratch each time, so a lower value locks the entry again.
            isUnlock = curUnlockValue >= valueNeeds;
        }

        public override string ToString()
        {
            return $"[MapData][>={valueNeeds}?{isUnlock}][{unlockType}:{unlockName}]";
        }
    }
}

#endregion
