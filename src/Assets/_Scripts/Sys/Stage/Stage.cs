/*
 * Runs one round of a boat battle in a circular pool centred on the world origin. It registers
 * boats and humans, resolves hits between boats, waves, humans, items and coins, plays pooled
 * effects, limits how many enemies aim at the player, and drives the end of the round. Init must
 * run first: it takes context, pools and audio from Game.Instance, builds the stage through
 * StageBuilder, then emits Register and Init so other code can fill boats and humans, and
 * StartStage starts distance tracking and sky drops. Kills go to the static event center and the
 * coin controller. Each boat death lowers aliveBoatCount until OnStageEnd, which may offer one
 * revive before filling a StageEndContext and stepping through timed camera and UI changes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using EnemyAI.UseCode;
using WDPool;

/// <summary>
/// Singleton scene object: Awake publishes it as Instance and OnDestroy clears it, so the static
/// helpers below work only while a Stage exists.
/// </summary>
public class Stage : MonoBehaviour
{
    /// <summary>
    /// 整个舞台的上下文；内部碰撞向下转场景，内部获取的 Manager 实例，沙漏关卡缓存，可以说也是模型加载上下文，大概就是这些用处......
    /// </summary>
    public StageContext ctx;
    /// <summary>
    /// The static ranking helpers read this without a null check, so call them only between Awake
    /// and OnDestroy.
    /// </summary>
    public static Stage Instance;

    // 在喷泉里的船只；在喷泉外待拾取的人活动不受控制
    public WaterPoolBase waterPool;


    /// <summary>
    /// Receives every player level change, vibrates on player kills, and is retargeted when the
    /// round ends; Dispose destroys its GameObject.
    /// </summary>
    public Camera_PoolIO cameraF; //相机只由Stage管理。

    /// <summary>
    /// Filled through Register while the Register event runs. Dead boats are never removed, so
    /// final ranking and kill ranking include them.
    /// </summary>
    public List<Boat> boats = new List<Boat>();
    public List<Enemy> enemys;
    public Player player;

    /// <summary>
    /// Counted from boats right after the Register event. OnBoatDead lowers it, a successful revive
    /// raises it again, and when it reaches 1 after an enemy dies the round ends as a win.
    /// </summary>
    public int aliveBoatCount;
    public int playerKillCount; //末位淘汰制

    public GridMap<Human> map;
    /// <summary>
    /// Created in Init, filled from boats in StartStage, shrunk by OnBoatDead, read by ForceAim for
    /// distances, and cleared in Dispose.
    /// </summary>
    public DistanceNet<Boat> net;

    /// <summary>
    /// Grows through Register and sky drops. Its Count names new sky-dropped humans and is passed
    /// to the player's revive.
    /// </summary>
    public List<Human> humans = new List<Human>();


    public PlayPage playPage;
    public CoinPanel coinPanel;

    #region 末尾主持

    /// <summary>
    /// Taken from Game.Instance in Init and used only for the end-of-round sound.
    /// </summary>
    private AudioMgr audio;

    public StageItemNS.Crown crown;

    #endregion

    #region Event : 外部可订阅

    /// <summary>
    /// Static, so every Stage instance shares one event center; Init and Dispose emit on it but
    /// never recreate it.
    /// </summary>
    public static EventCenter<object> ec = new EventCenter<object>();

    /// <summary>
    /// Payloads sent from this class: Register, Init and Dispose carry nothing, Start carries null,
    /// Kill carries KillEventData, and End carries the StageEndContext.
    /// </summary>
    public enum Event
    {
        Register, //  = Application.ctx.humans; 船注册逻辑 注册 Stage.Boats; // 其他注册逻辑
        Init,
        Start,

        Kill,  //m.OnHit 是转移，记录一下OnKill; 转移会累积，也会导致非存活但 HumanCount > 0 的情况

        End,
        Dispose,

        Rank1stChange, //新增，需要时再支持
    }
    public static void On(Event e, System.Action<object> cb) { ec.On(e, cb); }
    public static void Off(Event e, System.Action<object> cb) { ec.Off(e, cb); }
    /// <summary>
    /// Subscribes when isOn is true and unsubscribes otherwise, so one call site can both add and
    /// remove the same handler.
    /// </summary>
    public static void Listen(bool isOn, Event e, System.Action<object> cb) => ec.Listen(isOn, e, cb);
    #endregion


    #region Static Utils : 静态方法集。

    //获取排名，玩家击杀船数的排名
    public static int GetKillCountPlayerRanked()
    {
        // Zero-based rank of the player by kills: only non-player boats with strictly more kills
        // push it down, so ties favour the player. Example: player 3 kills, enemies 5, 3 and 1
        // gives 1.
        int rst = 0;
        int pKillCount = Instance.player.data.killCount;
        List<Boat> boats = Instance.boats;
        for (int i = 0; i < boats.Count; i++)
        {
            Boat boat = boats[i];
            if (!boat.data.isPlayer && boat.data.killCount > pKillCount) rst++;
        }
        return rst;
    }

    //结束算分用的，稳定排序 Human，PosLv，KillCount
    public static List<Boat> GetBoatList_FinalRanked()
    {
        // Sorts a copy so the order of Instance.boats, which other code indexes, is left
        // unchanged.
        List<Boat> list = new List<Boat>();
        list.AddRange(Instance.boats);
        list.Sort(OnBoatFinalRank);
        return list;
    }
    /// <summary>
    /// The parameters are taken as (b, a), so a positive result puts b after a and the order is
    /// descending. More humans ranks first, then more kills, then the larger deadTime. Example: b
    /// has 4 humans and a has 7, which returns 3, so a comes first.
    /// </summary>
    static int OnBoatFinalRank(Boat b, Boat a)
    {
        if (a.humanCount != b.humanCount) return a.humanCount - b.humanCount;
        if (a.data.killCount != b.data.killCount) return a.data.killCount - b.data.killCount;
        if (a.playState.deadTime > b.playState.deadTime) return 1;
        return a.playState.deadTime < b.playState.deadTime ? -1 : 0;
    }

    #endregion

    #region 可提取到 WaterPool, Util 之类的地方
    /// <summary>
    /// Pool radius, set from Config.Stage.poolRadius in Init. The pool is a circle around the world
    /// origin on the XZ plane. RandomPos needs r greater than 0, because a zero radius can never
    /// satisfy the strict inside test below.
    /// </summary>
    private int r; //距离
    public Vector3 RandomPos() { return RandomPos(this.r, 0); }
    public Vector3 RandomPos(float r) { return RandomPos(r, 0); }
    /// <summary>
    /// Rejection sampling: draws points in the square from -r to r until one falls strictly inside
    /// the circle. About 78.5% of draws are accepted. Example with r = 10: (6, 9) gives 117, which
    /// is not below 100, so it is drawn again; (6, 7) gives 85 and is returned at height h.
    /// </summary>
    public Vector3 RandomPos(float r, float h)
    {
        float x, z;
        do
        {
            x = Random.Range(-r, r);
            z = Random.Range(-r, r);
        } while (!(x * x + z * z < (r * r)));
        return new Vector3(x, h, z);
    }


    //距离在池子里
    public bool ContainPos(Vector3 pos) { return pos.x * pos.x + pos.z * pos.z < r * r; }
    //进一步，相当于从边缘缩一小段
    public bool ContainPos(Vector3 pos, float edge) { return pos.x * pos.x + pos.z * pos.z < (r - edge) * (r - edge); }

    /// <summary>是否在池子外了；检查边界用的，较 ContainPos 相较更明确</summary>
    public bool IsInPool(Vector3 v3) { return v3.magnitude > r; }
    /// <summary>获取池子边缘，除以模给三个值</summary>
    public Vector3 GetEdgePoint(Vector3 v3) { return v3.normalized * r; }

    #endregion

    #region Reg : 注册模块

    public void Register(Boat boat)
    {
        // There is no duplicate check, so a boat registered twice is counted twice in
        // aliveBoatCount and appears twice in rankings.
        boats.Add(boat);
    }

    public void Register(Human human)
    {
        humans.Add(human);
    }

    #endregion

    #region Boat / Human's Event

    /// <summary>处理点击 Boat 发出波的逻辑；点击Boat的时候  实例化波浪预制体，同时仅影响玩家船只</summary>
    public void OnBoatAttake(Boat atteker)
    {
        // A wave is super when the superWave buff is on or the boat is sky-moving. The flag goes
        // both to the pooled wave and to the choice of effect.
        bool isSuper = atteker.playState.superWave.isOn || atteker.fsmState == BoatNS.FSM.State.SkyMoving;
        poolMgr.wave.Get().Attake(atteker, isSuper);
        ShowBoatJumpAtkFx(atteker, isSuper);
    }

    /// <summary>有关Boat在水上人都死光要沉的时候，可能生成道具掉落，和触发其自身的沉没</summary>
    public void OnBoatHumanAllDead(Boat boat)
    {
        // 掉落道具
        DropItem item = null;
        // A debug item type forces a drop on every sinking. Otherwise a drop happens with a 50%
        // chance, and only when the context lists items. When nothing is chosen, Dead receives
        // null.
        if (Config.Debug.itemType != StageItemType.None)
        {
            item = poolMgr.items[Config.Debug.itemType.ToString()].Get();
        }
        else if (ctx.items.Count > 0 && (Random.Range(0f, 1f) > 0.5f))
        {
            StageItemJO config = RandomEx.Range(ctx.items);
            item = poolMgr.items[config?.name]?.Get();
        }
        // 触发Boat 沉没
        boat.Dead(item);
    }

    /// <summary>
    /// Boat等级变化，目前只能是增长，主要是切换模型
    /// </summary>
    /// <param name="lv"></param>
    /// <param name="isUp"></param>
    public void OnPlayerLvChange(int lv, bool isUp)
    {
        //切相机
        cameraF.SetLv(lv);
        // The camera follows every level change, but the level-up effect plays only when the level
        // rose.
        if (!isUp) return;
        ShowBoatLvUpFx(player);
    }

    /// <summary>只有玩家碰金币</summary>
    public void OnPlayerHitCoin(Coin coin, Boat boat)
    {
        // Removes the coin from the controller's list before collecting it, so a later gather-all
        // tween skips it.
        coinC.OnGetCoin(coin);
    }
    public void OnBoatHitElastic(ForceElastic obs, Collider cld, Boat boat)
    {
        // The effect appears halfway between the boat and the collider; the break uses the shared
        // obstacle settings from Config.Boat.
        ShowBoatHitElasticFx(boat, cld);
        boat.OnBreak(cld, Config.Boat.obstacle);
    }
    public void OnBoatHitItem(DropItem item, Boat boat)
    {
        // The effect plays before the item is recycled to the pool keyed by its type. Only the
        // player sees the item toast.
        ShowGetItemFx(item);
        boat.playState.Set(item.type);
        poolMgr.items[item.type].Recycle(item);
        if (!boat.data.isPlayer) return;
        playPage.ShowItemInfoToase(item.type);
    }

    /// <summary>
    /// 现阶段，只要锚点一致就可以成功；后续，可根据动画完成度FSM监测来确认成功率与成功结果
    /// </summary>
    public bool OnBoatHitHuman(Boat boat, Human human)
    {
        // Only unowned humans in the Flowing state can be taken. Sky-dropped humans stay Idle
        // until they land, so they cannot be picked up mid-fall.
        if (human.owner != null) return false;
        if (human.state != Human.State.Flowing) return false;
        boat.AddHuman(human);
        return true;
    }

    public bool OnWaveHitHuman(Wave wave, Human human)
    {
        // Same eligibility rule as a boat pickup: no owner and Flowing.
        if (human.owner != null) return false;
        if (human.state != Human.State.Flowing) return false;
        human.OnWaveHit(wave);
        return true;
    }

    public bool OnWaveHitBoat(Wave wave, Boat boat)
    {
        // A boat ignores its own waves, and a shield cancels the hit together with its effect.
        if (wave.owner == boat) return false;
        if (boat.playState.shield.isOn) return false;
        ShowWaveHitBoatFx(boat);
        // A super wave deals humanCount + 1, which always kills. Otherwise the float from
        // WaveHitStrategy is floored. OnKill runs before the boat handles the hit, so the kill is
        // counted and announced first. Example: attacker with 8 humans against a defender with 3
        // gives 4, which is more than 3, so it is a kill.
        int dmg = wave.isSuper ? boat.humanCount + 1 : Mathf.FloorToInt(WaveHitStrategy(wave.owner.humanCount, boat.humanCount));
        if (dmg > boat.humanCount) OnKill(wave.owner, boat);
        var hs = boat.OnWaveHit(wave, dmg);
        AddHumansToMap(hs);
        return true;
    }

    /// <summary>旧的；小打大，大打大比例，大打小系数</summary>
    private float WaveHitStrategy0(int atk, int def)
    {
        // Returns damage as a float, bucketed by thresholds 5 and 1 on both sides. Any value above
        // def means a kill for the caller. Example: atk 20, def 8 gives 2.4.
        if (atk > 5)
        {
            if (def > 5)
            {
                if ((atk - def) > 10) return def * 0.5f; //手动伤害差值 12 23 抽一半
                else return def * 0.3f;                  //手动伤害相近 20 22 出三个
            }
            else return def + 1;                        // 10 4，一点不留
        }
        else if (atk > 1)
        {
            if (def > 5) return def * 0.3f; //攻击弱打防御强   
            else if (def > 1) return def;   // 与主船一样，只吸取一个
            else return def + 1;            // 全吸
        }
        else // (atk<=1)
        {
            if (def > 5) return def * 0.3f;
            else if (def > 1) return def;
            else return def + 1;
        }
    }
    /// <summary>新的， 对数函数的逐阶输出，具有马后炮的意义，加、减、加三阶段，但对数内部放大平滑了每个阶段的起笔波动</summary>
    private float WaveHitStrategy(int atk, int def)
    {
        // Same buckets, larger outputs. Examples: atk 20, def 8 (difference 12) gives 9, a kill;
        // atk 12, def 8 gives 7, no kill; atk 3, def 10 gives 11, a kill; atk 1, def 4 gives 3.
        // With atk at most 1 and def above 1, the result is def - 1, which never kills.
        if (atk > 5)
        {
            if (def > 5)
            {
                if ((atk - def) > 10) return def + 1;  //10   41小 44大 
                else return def * 0.5f + 3f;                  //点子相对值速算3    32 36    10 34  
            }
            else return def + 1;                        // 全吸了   52  25
        }
        else if (atk > 1)
        {
            if (def > 5) return def * 0.6f + 5f; //攻击弱打防御强    8   4大 5小    10强 14大 11小
            else if (def > 1) return def;        // 与主船一样，只吸取一个  2 2      5强 5大 6小
            else return def + 1;                 // 全吸  7 1大 2小   6强 3大 7小
        }
        else // (atk<=1)
        {
            if (def > 1) return def - 1;   // 与主船一样，只吸取一个   2
            else return def + 1;                 // 全吸1  3 1  4强老弱 4大2 5小2
        }
    }



    /// <summary>
    /// 双方碰撞，双方dmg计算，来源自手动伤害设计的修正，后修改为计算双船lv关系来处理双船碰撞
    /// </summary>
    /// <param name="boat1"></param>
    /// <param name="boat2"></param>
    /// <returns></returns>
    public bool OnBoatHitBoat(Boat boat1, Boat boat2)
    {
        // A dead boat cannot take part, so late collisions during sinking do nothing and return
        // false.
        if (boat1.playState.isDead || boat2.playState.isDead) return false;
        ShowBoatHitBoatFx(boat1, boat2);

        return OnBoatHitBoat_KillWithPoseLv_HitResult(boat1, boat2);      //任何船撞了玩家都会丢人
    }

    /// <summary>玩家和NPC的碰撞，掉落是少数的那个船的船头位置</summary>
    private bool OnBoatHitBoat_DropWithHumanCount(Boat boat1, Boat boat2)
    {
        // v points from boat1 to boat2. Each angle under 45° means the other boat lies in that
        // boat's 90° front cone. Each dmgAtkN is the damage boatN receives.
        Vector3 v = boat2.transform.position - boat1.transform.position;
        float ang1 = Vector3.Angle(v, boat1.transform.forward);
        float ang2 = Vector3.Angle(-v, boat2.transform.forward);
        bool fromFront1 = ang1 < 45f; //前 45度度
        bool fromFront2 = ang2 < 45f; //前 45度度
        int powAtk1 = boat1.humanCount;
        int powAtk2 = boat2.humanCount;
        int dmgAtk1, dmgAtk2;

        // Head-on costs each side 1 and tail-to-tail costs each 2. Otherwise the boat facing the
        // other calls the strategy as attacker; the swapped out arguments keep each damage on the
        // right boat.
        if (fromFront1 && fromFront2)
        {
            // 首撞，近似条件处理
            dmgAtk1 = dmgAtk2 = 1;
        }
        else if (!fromFront1 && !fromFront2)
        {
            // 尾撞，近似条件处理
            dmgAtk1 = dmgAtk2 = 2;
        }
        else if (fromFront1)
        {
            // 前向撞后向，大对小
            BoatHitStrategy(powAtk1, powAtk2, out dmgAtk1, out dmgAtk2);
        }
        else
        {
            // 后向撞前向，小对大
            BoatHitStrategy(powAtk2, powAtk1, out dmgAtk2, out dmgAtk1);
        }
        // 结算面具
        BoatHitStrategy_Item(boat2, powAtk2, boat1, ref dmgAtk1);
        // Each call lets the other boat's items rewrite this boat's damage. A shield is checked
        // first and wins over superHit. The superHit value is the attacker's own count + 1, so it
        // kills only when the attacker has at least as many humans as the defender.
        BoatHitStrategy_Item(boat1, powAtk1, boat2, ref dmgAtk2);
        // 结算 OnKill ， m.OnHit 会处理入船逻辑
        bool isDeadPerson1 = dmgAtk1 > powAtk1;
        bool isDeadPerson2 = dmgAtk2 > powAtk2;
        // A kill is credited only when exactly one side loses everything; a mutual wipe credits
        // nobody. Both boats still receive OnBoatHit, even with zero damage.
        if (isDeadPerson2 && !isDeadPerson1) OnKill(boat1, boat2);
        if (isDeadPerson1 && !isDeadPerson2) OnKill(boat2, boat1);
        var hs = boat1.OnBoatHit(boat2, dmgAtk1);
        AddHumansToMap(hs);
        hs = boat2.OnBoatHit(boat1, dmgAtk2);
        AddHumansToMap(hs);
        return true;
    }

    /// <summary>旧的；小打大，大打大比例，大打小系数</summary>
    private void BoatHitStrategy0(int powAtk, int powDef, out int dmgAtk, out int dmgDef)
    {
        // The attacker always takes 1. The defender takes 3 when the attacker leads by more than
        // 10, and 2 otherwise.
        dmgAtk = 1;
        if (powAtk - powDef > 10) dmgDef = 3;
        else dmgDef = 2;
    }

    /// <summary>对某艘船的道具判定，用于决定最终伤害数值</summary>
    private void BoatHitStrategy_Item(Boat boatAtk, int powAtk, Boat boatDef, ref int dmgDef)
    {
        // A defender's shield zeroes the damage and skips the superHit check.
        if (boatDef.playState.shield.isOn) { dmgDef = 0; return; }
        if (boatAtk.playState.superHit.isOn) dmgDef = powAtk + 1;
    }
    /// <summary>新的， 对数函数的逐阶输出，具有马后炮的意义，加、减、加三阶段，但对数内部放大平滑了每个阶段的起笔波动</summary>
    private void BoatHitStrategy(int powAtk, int powDef, out int dmgAtk, out int dmgDef)
    {
        // Uses integer division, and the attacker always takes 1. Examples: 20 against 8 gives 8/2
        // + 3 = 7; 10 against 8 gives 8/3 + 1 = 3. A defender with 0 humans takes 1, which is a
        // kill.
        dmgAtk = 1;
        if (powAtk - powDef > 10) dmgDef = powDef / 2 + 3;   //点子相对值速算3    32 36    10 34  
        else dmgDef = powDef / 3 + 1;    //10  41小 44大 
    }

    /// <summary>
    /// 双方碰撞，双方dmg计算，来源自手动伤害设计的修正，后修改为计算双船lv关系来处理双船碰撞
    /// </summary>
    /// <param name="boat1"></param>
    /// <param name="boat2"></param>
    /// <returns></returns>
    private bool OnBoatHitBoat_KillWithPoseLv_Pure(Boat boat1, Boat boat2)
    {
        // 88.317 + 86.6 会遇到 NPC 碰撞 之后出现掉落的情况，如果要在 Handle 无法用碰撞判定方式出现 Drop 的情况
        if (!boat1.data.isPlayer && !boat2.data.isPlayer) return OnBoatHitBoat_DropWithHumanCount(boat1, boat2);


        // At equal levels, level 0 wipes out both boats, while higher levels lose 30% truncated
        // (10 humans lose 3) and no kill is credited. At unequal levels, the higher level kills
        // the lower one and takes no hit.
        if (boat1.lv == boat2.lv)
        {
            bool isLv0 = boat1.lv == 0;
            var hs = boat1.OnBoatHit(boat2, isLv0 ? boat1.humanCount + 1 : (int)(boat1.humanCount * 0.3f));
            AddHumansToMap(hs);
            hs = boat2.OnBoatHit(boat1, isLv0 ? boat2.humanCount + 1 : (int)(boat2.humanCount * 0.3f));
            AddHumansToMap(hs);
        }
        else
        {
            Boat weaker, stronger;
            if (boat1.lv > boat2.lv) { weaker = boat2; stronger = boat1; }
            else { weaker = boat1; stronger = boat2; }

            OnKill(stronger, weaker);
            var hs = weaker.OnBoatHit(stronger, weaker.humanCount + 1);
            AddHumansToMap(hs);
        }
        return true;
    }

    private bool OnBoatHitBoat_KillWithPoseLv_HitResult(Boat boat1, Boat boat2)
    {
        // 先检查是不是两个都是NPC，两个都是玩家也自动处理
        if (!boat1.data.isPlayer && !boat2.data.isPlayer) return OnBoatHitBoat_DropWithHumanCount(boat1, boat2);

        // Results are decided in order: first by level, then by isHitKill overrides (both set
        // means both are protected), then isProtect turns any result except Walk into Protect.
        // Example: boat1 at level 2 and boat2 at level 1 with isProtect gives Walk and Protect, so
        // nobody loses humans.
        HitResult rst1, rst2;
        if (boat1.lv == boat2.lv) //平级，都硬碰
        {
            rst1 = rst2 = HitResult.Hurt;
        }
        else if (boat1.lv > boat2.lv) //boat1强
        {
            rst1 = HitResult.Walk;
            rst2 = HitResult.Dead;
        }
        else//boat2强
        {
            rst2 = HitResult.Walk;
            rst1 = HitResult.Dead;
        }
        //检查守护与用户命令
        if (boat1.playState.isHitKill && boat2.playState.isHitKill) rst1 = rst2 = HitResult.Protect;
        else
        {
            if (boat1.playState.isHitKill) { rst1 = HitResult.Walk; rst2 = HitResult.Dead; }
            if (boat2.playState.isHitKill) { rst2 = HitResult.Walk; rst1 = HitResult.Dead; }
        }
        //检查面具
        if (rst1 != HitResult.Walk && boat1.playState.isProtect) rst1 = HitResult.Protect;
        if (rst2 != HitResult.Walk && boat2.playState.isProtect) rst2 = HitResult.Protect;
        //同时处理击败状态
        OnBoatHitBoat_HandleHitResult(boat1, rst1, boat2, rst2);
        OnBoatHitBoat_HandleHitResult(boat2, rst2, boat1, rst1);

        return true;
    }
    private void OnBoatHitBoat_HandleHitResult(Boat boat, HitResult rsl, Boat other, HitResult otherRsl)
    {
        // Walk returns before OnBoatHit, so that boat is not touched. Protect still calls it with
        // 0. Hurt takes 30% truncated: 7 humans lose 2, and under 4 humans lose nothing. Dead
        // takes everything and credits the other boat unless both died.
        int dmg = 0;

        switch (rsl)
        {
            case HitResult.Walk:
                return;
            case HitResult.Protect:
                dmg = 0;
                break;
            case HitResult.Hurt:
                dmg = (int)(boat.humanCount * 0.3f);
                break;
            case HitResult.Dead:
                dmg = boat.humanCount + 1;
                if (otherRsl != HitResult.Dead) OnKill(other, boat);
                break;
        }
        Stack<Human> hs = boat.OnBoatHit(other, dmg);
        AddHumansToMap(hs);
    }


    /// <summary>
    /// 批量兼容战斗的伤害判定，现只剩下一个玩家，玩家一定是攻击方
    /// </summary>
    private bool OnBoatHitBoat_KillWithPoseLv_Dmg(Boat boat1, Boat boat2)
    {
        // 先检查是不是两个都是NPC，两个都是玩家也自动处理
        if (!boat1.data.isPlayer && !boat2.data.isPlayer) return OnBoatHitBoat_DropWithHumanCount(boat1, boat2);

        // A value of -1 means no hit at all, and HandleDmg skips it. Example: two level 1 boats
        // with 10 and 6 humans take 3 and 1.
        int dmg1;
        int dmg2;
        //dmg判定，1v1时为远距离硬碰硬的判断，在近距离胜利身的情况下，理论上应对 -1 统一妥协为 +1 的
        if (boat1.lv == boat2.lv)
        {
            if (boat1.lv == 0)
            {
                dmg1 = boat1.humanCount + 1;
                dmg2 = boat2.humanCount + 1;
            }
            else
            {
                dmg1 = (int)(boat1.humanCount * 0.3f);
                dmg2 = (int)(boat2.humanCount * 0.3f);
            }
        }
        else if (boat1.lv > boat2.lv) //boat1是强，则-1输出伤害，否则+1
        {
            dmg1 = -1;
            dmg2 = boat2.humanCount + 1;
        }
        else//boat2是强，则-1输出伤害，否则+1
        {
            dmg1 = boat1.humanCount + 1;
            dmg2 = -1;
        }
        //dmg判定2，冲撞，击败判定
        if (boat1.playState.superHit.isOn && dmg1 > 0) dmg2 = boat1.humanCount + 1; //冲撞，会造成 -1 的伤害
        //dmg判定3，检查盾牌命令，死亡判定包含面具，这里破坏了强弱对内被动造伤的判定，考量已经处于最低优先级....
        if (boat1.playState.isProtect && dmg1 > 0) dmg1 = 0;
        if (boat2.playState.isProtect && dmg2 > 0) dmg2 = 0;
        //结界
        HandleDmg(boat1, dmg1, boat2);
        HandleDmg(boat2, dmg2, boat1);

        return true;
    }
    private void HandleDmg(Boat boat, int dmg, Boat other)
    {
        // The -1 sentinel skips the hit. Zero damage still reaches OnBoatHit. A kill is credited
        // before the hit is applied.
        if (dmg == -1) return;
        if (dmg > boat.humanCount) OnKill(other, boat);
        Stack<Human> hs = boat.OnBoatHit(other, dmg);
        AddHumansToMap(hs);
    }
    /// <summary>
    /// 处理蓄力能力碰撞逻辑
    /// </summary>
    private bool OnBoatHitBoat_HandleBuff(Boat boat1, Boat boat2)
    {
        //先尝试防御
        if (boat1.playState.shield.isOn) return true; //碰下去啥也没有就行了
        // True means the collision is fully handled, and false means normal resolution should run.
        // A shield on either side ends it with no effect.
        if (boat2.playState.shield.isOn) return true; //碰下去啥也没有就行了
        //再尝试强撞
        bool up1 = boat1.playState.superHit.isOn;
        bool up2 = boat2.playState.superHit.isOn;
        //双方都没强撞，交给正常逻辑
        if (!up1 && !up2) return false;
        // If both boats have superHit, nothing happens. If only one has it, that boat wipes out
        // the other.
        if (up1 == up2) return true; //都强撞则都 one-hit ，啥也不用做
        if (up1) KillBoat(boat1, boat2);
        if (up2) KillBoat(boat2, boat1);
        return true;
    }

    private void KillBoat(Boat killer, Boat bekiller)
    {
        OnKill(killer, bekiller);
        // humanCount + 1 is the kill amount used throughout this class; OnKill runs before it, so
        // the kill is counted first.
        Stack<Human> hs = bekiller.OnBoatHit(killer, bekiller.humanCount + 1);
        AddHumansToMap(hs);
    }

    #endregion

    #region AddHumansToMap

    /// <summary>
    /// 留着Map旧方法的残余代码
    /// </summary>
    private void AddHumansToMap(Stack<Human> hs)
    {
        // Only empties the stack: each human returned by a hit is popped and nothing more is done
        // here. hs must not be null.
        while (hs.Count > 0)
        {
            hs.Pop();
        }
    }

    #endregion

    #region Fx

    public void ShowBoatJumpAtkFx(Boat boat, bool isSuper)
    {
        // The normal effect is chosen by boat.lv, so levels must stay within 0–5 or indexing
        // throws.
        if (isSuper) ShowFx(FX.JumpAtk_Kill, boat.transform, 2f);
        else ShowFx(waveAtkFxCfg[boat.lv], boat.transform, 2f);
    }
    static FX[] waveAtkFxCfg = new FX[] { FX.JumpAtk_Lv1, FX.JumpAtk_Lv1, FX.JumpAtk_Lv2, FX.JumpAtk_Lv2, FX.JumpAtk_Lv3, FX.JumpAtk_Kill };


    public void ShowBoatLvUpFx(Boat boat)
    {
        // Uses ShowFxWith so the level-up effect is parented to the boat and moves with it.
        ShowFxWith(poolMgr.fxs[FX.PoseLvUp], boat.transform, 2f);
    }

    public void ShowGetItemFx(Component item)
    {
        ShowFx(FX.GetItem, item.transform, 1.5f);
    }
    public void ShowHumanWaterFx(Component human)
    {
        ShowFx(FX.HumanDrodWater, human.transform, 1.5f);
    }

    public void ShowBoatHitElasticFx(Component boat1, Component cld)
    {
        // Both two-target overloads place the effect at the midpoint of the two transforms.
        ShowFx(FX.BoatHitBoat, boat1, cld, 0.5f);
    }

    public void ShowBoatHitBoatFx(Component boat1, Component boat2)
    {
        ShowFx(FX.BoatHitBoat, boat1, boat2, 0.5f);
    }
    public void ShowWaveHitBoatFx(Component boat)
    {
        ShowFx(FX.WaveHitBoat, boat.transform, 0.5f);
    }

    public void ShowBoatBreakFx(Component boat)
    {
        ShowFx(FX.BoatBreak, boat, 0.5f);
    }
    public void ShowStageWinFx()
    {
        ShowFx(FX.StageWin, player, 5f);
    }

    /// <summary>
    /// Every ShowFx overload ends in the pool-based version. Two-target forms use the midpoint from
    /// Lerp at 0.5: (0, 0, 0) and (4, 0, 2) give (2, 0, 1).
    /// </summary>
    public GameObject ShowFx(FX type, GameObject go, GameObject go2, float fxTime)
    {
        return ShowFx(type, go.transform.position, go2.transform.position, fxTime);
    }
    public GameObject ShowFx(string type, GameObject go, GameObject go2, float fxTime)
    {
        return ShowFx(type, go.transform.position, go2.transform.position, fxTime);
    }
    public GameObject ShowFx(FX type, Component cpm, Component cpm2, float fxTime)
    {
        return ShowFx(type, cpm.transform.position, cpm2.transform.position, fxTime);
    }
    public GameObject ShowFx(string type, Component cpm, Component cpm2, float fxTime)
    {
        return ShowFx(type, cpm.transform.position, cpm2.transform.position, fxTime);
    }
    public GameObject ShowFx(FX type, Vector3 pos, Vector3 pos2, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], Vector3.Lerp(pos, pos2, 0.5f), fxTime);
    }
    public GameObject ShowFx(string type, Vector3 pos, Vector3 pos2, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], Vector3.Lerp(pos, pos2, 0.5f), fxTime);
    }
    public GameObject ShowFx(FX type, GameObject go, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], go.transform.position, fxTime);
    }
    public GameObject ShowFx(string type, GameObject go, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], go.transform.position, fxTime);
    }
    public GameObject ShowFx(FX type, Component cpm, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], cpm.transform.position, fxTime);
    }
    public GameObject ShowFx(string type, Component cpm, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], cpm.transform.position, fxTime);
    }
    public GameObject ShowFx(FX type, Vector3 pos, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], pos, fxTime);
    }
    public GameObject ShowFx(string type, Vector3 pos, float fxTime)
    {
        return ShowFx(poolMgr.fxs[type], pos, fxTime);
    }


    public GameObject ShowFx(GameObjectPool pool, Vector3 pos, float fxTime)
    {
        // When the pool lookup gives null, nothing is shown and null is returned. Otherwise the
        // effect goes back to the same pool after fxTime seconds.
        if (pool == null) return null;
        GameObject fx = pool.Get();
        fx.transform.position = pos;
        Timer.SetTimeOut(() => pool.Recycle(fx), fxTime);
        return fx;
    }

    public GameObject ShowFxWith(GameObjectPool pool, Transform tsf, float fxTime)
    {
        if (pool == null) return null;
        GameObject fx = pool.Get();
        Util.SetParent001(fx.transform, tsf);
        // Before recycling, the effect is moved back under the pool root so it is not left under
        // tsf.
        Timer.SetTimeOut(() => { Util.SetParent001(fx.transform, pool.Root); pool.Recycle(fx); }, fxTime);
        return fx;
    }

    public GameObject GetFx(FX type)
    {
        // Raw Get without a timer: the caller must return the object through RecycleFx with the
        // same type.
        return poolMgr.fxs[type]?.Get();
    }

    public void RecycleFx(FX type, GameObject fx)
    {
        poolMgr.fxs[type]?.Recycle(fx);
    }

    #endregion

    #region for self

    /// <summary>
    /// 最大瞄准数量喔
    /// </summary>
    [SerializeField] int maxAimCount = 2;
    /// <summary>
    /// Enemies currently aiming at the player. TryAim, ForceAim and RemoveAim keep each enemy's
    /// isAimPlayer in step with membership here. maxAimCount is replaced from the difficulty
    /// settings in Init.
    /// </summary>
    [SerializeField] List<Enemy> aimingEnemys = new List<Enemy>();


    /// <summary>
    /// 仅限电脑角色判定瞄准机制的 API
    /// </summary>
    public bool NeedAim() { return aimingEnemys.Count < maxAimCount; }

    /// <summary>
    /// 仅向空入注册电脑航船的瞄准，如已有直接返回成功判定
    /// </summary>
    public bool TryAim(Enemy e)
    {
        // Repeated calls succeed without adding the enemy twice. A new enemy is refused once the
        // list holds maxAimCount.
        if (aimingEnemys.Contains(e)) return true;
        if (aimingEnemys.Count >= maxAimCount) return false;
        e.isAimPlayer = true;
        aimingEnemys.Add(e);
        return true;
    }
    /// <summary>
    /// 强制覆盖，如果和其他注册方式混着用，那么会有点麻烦，暂时没有
    /// </summary>
    public void ForceAim(Enemy e)
    {
        // Always admits the new enemy, then evicts the farthest among the first maxAimCount
        // entries. The newcomer sits beyond those entries and so is never evicted. Example with a
        // cap of 2: A at 5 and B at 9, then add C; B is farthest and removed, leaving A and C. If
        // every distance is 0, nobody is evicted and the list stays over the cap.
        if (aimingEnemys.Contains(e)) return;
        aimingEnemys.Add(e);
        e.isAimPlayer = true;
        if (aimingEnemys.Count <= maxAimCount) return;

        float distance = 0;
        int index = -1;
        for (int i = 0; i < maxAimCount; i++)
        {
            float d = net.GetDistance(aimingEnemys[i], player);
            if (d > distance)
            {
                index = i;
                distance = d;
            }
        }
        if (index == -1) return;
        RemoveAim(aimingEnemys[index]);
    }

    public void RemoveAim(Enemy e)
    {
        // For an enemy not in the list, Remove changes nothing, but the flag is still cleared.
        aimingEnemys.Remove(e);
        e.isAimPlayer = false;
    }

    #endregion



    #region Event Handle

    /// <summary>
    /// Stage.Init initialises it only after the Init event, so its pools and panels are null before
    /// that.
    /// </summary>
    private CoinCtrler coinC = new CoinCtrler();

    public class KillEventData
    {
        public Boat killer;
        public Boat beKiller;
    }

    /// <summary>
    /// Tracks dropped coins, collects them into addedValue, and recycles each to the small or big
    /// pool. addedValue is added to gold only in the final end-of-round step.
    /// </summary>
    private class CoinCtrler
    {
        private Stage stage;
        private PlayPage playPage;
        private CoinPanel coinPanel;


        private ComponentPool<Coin> poolS;
        private ComponentPool<Coin> poolB;


        public CurrencyNs.Currency addedValue;

        public void Init(Stage stage)
        {
            this.stage = stage;
            this.playPage = stage.playPage;
            this.coinPanel = stage.coinPanel;
            this.poolS = stage.poolMgr.coinS;
            this.poolB = stage.poolMgr.coinB;
        }
        List<Coin> coins = new List<Coin>();

        /// <summary>
        /// Sends every coin still on the water to pos at 80 units per second: a coin 40 units away
        /// takes 0.5 s. Each coin is collected when its tween completes. The list itself is not
        /// cleared here.
        /// </summary>
        public void OnReclyAllCoin(Vector3 pos)
        {
            for (int i = 0; i < coins.Count; i++)
            {
                var c = coins[i];
                float duration = Vector3.Magnitude(c.transform.position - pos) / 80f;
                c.transform.DOMove(pos, duration).onComplete = () =>
                {
                    _OnGetCoin(c);
                };
            }
        }
        /// <summary>
        /// Plays the effect and vibration, adds the value, updates the panel, then recycles by
        /// isSmall.
        /// </summary>
        private void _OnGetCoin(Coin coin)
        {
            stage.ShowFx(FX.GetCoin, coin, 0.5f);
            PlatformTools.VibrateShortLightIG();
            addedValue += coin.value;
            coinPanel.OnWorldCoinGet(coin);
            (coin.isSmall ? poolS : poolB).Recycle(coin);
        }

        public void OnGetCoin(Coin coin)
        {
            coins.Remove(coin);
            _OnGetCoin(coin);
        }

        /// <summary>
        /// small = min(2k, 6) and big = min(k − 2, 3), where a negative count drops nothing. k is
        /// the player's total kills: 1 gives 2 small and 0 big, 4 gives 6 and 2, and 10 gives 6 and
        /// 3.
        /// </summary>
        public void OnDropCoin(int killCount, Vector3 pos)
        {
            int smallCount = killCount * 2;
            if (smallCount > 6) smallCount = 6;
            int bigCount = killCount - 2;
            if (bigCount > 3) bigCount = 3;

            for (int n = 0; n < smallCount; n++)
            {
                coins.Add(poolS.Get().SetAndJump(stage.ctx.sCoin, pos));
            }
            for (int n = 0; n < bigCount; n++)
            {
                coins.Add(poolB.Get().SetAndJump(stage.ctx.bCoin, pos));
            }
        }
    }


    /// <summary>
    /// The killer's count rises before the event, so listeners and the coin drop see the new total.
    /// </summary>
    private void OnKill(Boat killer, Boat beKiller)
    {
        killer.data.killCount++;
        if (killer.data.isPlayer) OnPlayerKillEnemy();
        ec.Emit(Event.Kill, new KillEventData() { killer = killer, beKiller = beKiller });
    }
    /// <summary>
    /// Coins drop at the player's position, not the victim's, and scale with the player's total
    /// kills.
    /// </summary>
    private void OnPlayerKillEnemy()
    {
        // 动画
        cameraF.Vibrate();
        // 所生金币
        coinC.OnDropCoin(player.data.killCount, player.transform.position);
    }

    #endregion


    /// <summary>
    /// Clears the singleton so static helpers cannot reach a destroyed stage.
    /// </summary>
    void OnDestroy() { Instance = null; }

    #region Initialize and BattleGroud loading


    void Awake() { Instance = this; }
    /// <summary>
    /// Order matters: context and pools must be set before StageBuilder runs. aliveBoatCount is
    /// counted right after Register, so boats must register synchronously during that event. coinC
    /// needs playPage and coinPanel, which are assigned above.
    /// </summary>
    public void Init()
    {
        ctx = Game.Instance.ctx;
        poolMgr = Game.Instance.pool;
        audio = Game.Instance.audio;

        r = Config.Stage.poolRadius;
        playPage = Game.Instance.ui.curPage as PlayPage;
        Game.Instance.ui.ShowPanel(UIName.CoinPanel);
        coinPanel = Game.Instance.ui.GetPanel(UIName.CoinPanel) as CoinPanel;
        net = new DistanceNet<Boat>();

        this.Listen(true);
        StageBuilder.Handle(this);

        maxAimCount = ctx.diffCfg.maxAimCount;
        EnemyAI.UseCode.Ctrler.InitNearAtkPsn(ctx.diffCfg.atkPercentInNear);

        ec.Emit(Event.Register);
        aliveBoatCount = boats.Count;
        //coin 资源目前是预热的，不从 Register 中添加，将来可能会支持配置、加载
        ec.Emit(Event.Init);
        coinC.Init(this);


        // The round starts at half speed for its first second, and a timer restores normal speed.
        Time.timeScale = 0.5f;
        Timer.SetTimeOut(() => Time.timeScale = 1, 1f);
    }

    #endregion


    #region Start

    private float startTime;

    public void StartStage()
    {
        // Stored for CheckIsValidPlay's 20-second rule.
        startTime = Time.time;

        //coin 从 Water.StopBackgroundShow 位置提出来了
        ec.Emit(Event.Start, null);

        // Built after the Start event, from the boats registered by then.
        net.Init(boats, 0.5f); //for Exam
                               //此任务只能在第一次 AI 改变状态之前实现optimizeMask!=0，以静态驻留数据。而动态 Update 中读取，会造成字典组数据结构不一致。
        if (Config.Debug.autoEndStage)
            Timer.SetTimeOut(() => { OnStageEnd(Config.Debug.autoEndStageType); }, 3);

        //天降人
        var cfg = Config.Stage.skyDrop;
        // The sky-drop loop starts only when both duration and count are non-zero.
        if (cfg.duration != 0 && Config.Stage.skyDrop.count != 0) StartCoroutine(SkyDropHuman(cfg));
    }

    /// <summary>监听船只死亡</summary>
    private void Listen(bool isOn)
    {
        // The same flag adds or removes the boat-death handler; Dispose passes false.
        Boat.Listen(isOn, Boat.Event.Dead, OnBoatDead);
    }




    #endregion


    #region OnBoatDead : 攻势判定；心事默判；船只死亡过程处理，暂不进入击杀界面

    /// <summary>
    /// 结束进行下船只监听以及其他监听，舞台路由只保留当前游戏回合相关的监听。
    /// </summary>
    private void OnBoatDead(Boat boat)
    {
        // The player's death ends the round at once, possibly through the revive offer. An enemy's
        // death frees its aim slot. The player branch has already returned, so the remaining check
        // can only yield Win when one boat is left.
        aliveBoatCount--;
        net.Sub(boat);
        if (boat.data.isPlayer)
        {
            OnStageEnd(StageEndContext.Type.Dead);
            return;
        }
        OnEnemyDead(boat as Enemy);
        if (aliveBoatCount == 1) OnStageEnd((boat.data.isPlayer ? StageEndContext.Type.Lose : StageEndContext.Type.Win));
    }
    private void OnEnemyDead(Enemy e)
    {
        RemoveAim(e);
    }

    #endregion



    #region OnStageEnd : 关卡结束，包括倒计时结束

    /// <summary>
    /// 由Timer组件驱动
    /// </summary>
    public void OnTimesUp() { OnStageEnd(StageEndContext.Type.TimesUp); }

    /// <summary>
    /// 复活判罚提前量判定
    /// Boat.Event.HumanAllDead 的时候 playerDead = true ，复活就只有一次，可以用来判定了
    /// </summary>
    private void OnStageEnd(StageEndContext.Type type)
    {
        // CanRevive may intercept the first ending. endCtx is created only after that, and once
        // set it makes OnReviveRsl ignore any later answer.
        if (CanRevive(type)) return;
        Game.Instance.ui.HidePanel(UIName.RevivePanel);
        endCtx = new StageEndContext() { ctx = ctx, type = type };
        // Only Common and World stage types continue to the end flow.
        switch (ctx.type)
        {
            case StageContext.Type.Common: OnStageEnd_Common(endCtx); break;
            case StageContext.Type.World: OnStageEnd_WorldMatch(endCtx); break;
        }
    }
    private bool CanRevive(StageEndContext.Type type)
    {
        // The first ending of any type uses up the one revive. A revive is offered only when that
        // first ending is the player's death, and the panel appears after 1 s. Example: a first
        // TimesUp sets hasRevive, so a later death ends the round directly.
        if (hasRevive) return false;
        hasRevive = true;
        if (type != StageEndContext.Type.Dead) return false;
        Timer.SetTimeOut(ShowRevive, 1f);
        return true;
    }
    private void ShowRevive()
    {
        Game.Instance.ui.ShowPanel(UIName.RevivePanel, new System.Action<bool>(OnReviveRsl));
    }

    private void OnReviveRsl(bool isSuccess)
    {
        // On success, the context gets 5 more starting humans plus Shield and SuperHit buffs, and
        // these additions stay in ctx.player. On failure, OnStageEnd runs again, and since
        // hasRevive is now true it ends the round.
        if (endCtx != null) return;
        if (isSuccess)
        {
            ctx.player.startHuman += 5;
            ctx.player.buffs.Add(StageItemType.Shield);
            ctx.player.buffs.Add(StageItemType.SuperHit);
            player.OnRevive(poolMgr, ctx.player, humans.Count);
            aliveBoatCount++;
        }
        else
        {
            OnStageEnd(StageEndContext.Type.Dead);
        }
    }


    /// <summary>限定模式</summary>
    private void OnStageEnd_Common(StageEndContext eCtx)
    {
        // A TimesUp result is kept. Otherwise the player's zero-based total rank decides: 0–2 is
        // Win and anything lower is Lose.
        eCtx.curStageIndex = Game.Instance.data.unlock.curValue;
        eCtx.rankedBoats = GetBoatList_FinalRanked();
        eCtx.playerKillRankIndex = GetKillCountPlayerRanked();
        eCtx.playerTotleRankIndex = eCtx.rankedBoats.IndexOf(player);

        eCtx.isValidPlay = CheckIsValidPlay(eCtx);
        eCtx.type =
            eCtx.type == StageEndContext.Type.TimesUp ? StageEndContext.Type.TimesUp :
            eCtx.playerTotleRankIndex <= 2 ? StageEndContext.Type.Win : StageEndContext.Type.Lose;
        //动态调试
        if (Config.Debug.autoEndStage)
        {
            eCtx.isValidPlay = true;
            eCtx.type = Config.Debug.autoEndStageType;
        }


        // Emitted after the context is filled, so listeners see the final ranks and type.
        ec.Emit(Event.End, endCtx);
        // A valid play advances progress and gathers all dropped coins to the player. Their gold
        // is added later in OnStageEnd_AfterFSVAD.
        if (endCtx.isValidPlay)
        {
            Game.Instance.data.unlock.ValidPlay();
            coinC.OnReclyAllCoin(player.transform.position);
        }

        //相机旋转
        HandleCamera(endCtx);
        //船长复制
        if (endCtx.playerTotleRankIndex == 0) HandleCaptain(endCtx);
        audio.PlaySe(endCtx.type == StageEndContext.Type.Win ? SE.StageWin : SE.StageLose);
        //关卡结束界面
        Timer.SetTimeOut(ShowEndUI_Step1, endCtx.type == StageEndContext.Type.Win ? 2 : 0);
    }

    private bool CheckIsValidPlay(StageEndContext eCtx)
    {
        // Valid when the player finished in the top three, or on early maps (curMapIndex at most
        // 1) after more than 20 s. Example: rank 5 at 25 s is valid on map 1 but not on map 3.
        if (eCtx.playerTotleRankIndex <= 2 ||
            (Game.Instance.data.unlock.curMapIndex <= 1 &&
             Time.time - startTime > 20f))
            return true;

        return false;
    }

    private void HandleCamera(StageEndContext eCtx)
    {
        // On a win, a temporary target is placed 3 units above the captain and stored in the
        // context so Dispose can destroy it. The win effect follows at 1 s and the orbit at 5 s.
        // The offset is the target's forward times distance, with y replaced by height.
        if (cameraF == null) return;

        Transform camTarget; Config.JumpConfig cfg;
        if (eCtx.type == StageEndContext.Type.Win)
        {
            cfg = Config.Camera.lvWin;
            var temp = new GameObject("_tempCameraTarget").transform;
            Util.SetParent001(temp, player.captainRoot);
            temp.localPosition = Vector3.up * 3;
            eCtx.winTempCaremaTarget = temp.gameObject;
            Timer.SetTimeOut(ShowStageWinFx, 1f);
            Timer.SetTimeOut(HandleCamera_OnWin_RorateAndMoveLeft, 5f);
            camTarget = temp;
        }
        else
        {
            cfg = Config.Camera.lvLose;
            camTarget = player.body;
        }
        cameraF.target = camTarget;
        cameraF.smooth = cfg.time;//先不管设计，先关注是否正确
        Vector3 v3 = camTarget.forward * cfg.distance;
        v3.y = cfg.height;
        cameraF.posOffset = v3;
    }
    private void HandleCamera_OnWin_RorateAndMoveLeft()
    {
        // Parents the camera to the temporary target, slides the inner camera sideways, spins the
        // target, and turns off follow smoothing. The target exists only on the win path that
        // schedules this.
        cameraF.transform.SetParent(endCtx.winTempCaremaTarget.transform);
        cameraF.interCamera.DOLocalMoveX(-cameraF.interCamera.localPosition.z * 0.2f + 1, 3);
        cameraF.target.gameObject.AddComponent<RotSelfY>().roundPreSecond = 0.02f;
        cameraF.enabled = false;
    }
    private void HandleCaptain(StageEndContext eCtx)
    {
        // Only a win swaps the captain: the first mesh child is hidden and a big model for the
        // player's skin is placed instead. A crown is attached if the head bone is found by that
        // path.
        if (eCtx.type != StageEndContext.Type.Win) return;
        player.captain.meshRoot.GetChild(0).gameObject.SetActive(false);
        //换成大号人物模型
        var _meshCopy = eCtx.winBigMesh = ResMgr.Instantiate(Model.humanBig.skinPfbs[player.data.humanSkinId]);
        Util.SetParent001(_meshCopy.transform, player.captain.meshRoot);
        var head = _meshCopy.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head");
        if (head)
        {
            Transform crownTsf = ResMgr.Instantiate(Resources.Load<GameObject>("Prefab/Stage/Item/" + "Crown")).transform;
            Util.SetParent001(crownTsf, head);
            crownTsf.localPosition = Vector3.zero;
            crownTsf.rotation = Quaternion.identity;
        }
        var animator = _meshCopy.GetComponent<Animator>();
        // The state name is the enum name followed by a random entry of winDanceConfig, for
        // example Dance7.
        if (animator) animator.Play(Human.BigAnimeState.Dance + "" + winDanceConfig[Random.Range(0, winDanceConfig.Length)]);

        //层
        var meshs = _meshCopy.GetComponentInChildren<SkinnedMeshRenderer>();
        // Only the first SkinnedMeshRenderer found gets the role1 layer.
        if (meshs) meshs.gameObject.layer = LayerMask.NameToLayer("role1");
    }

    static int[] winDanceConfig = new int[] { 1, 2, 3, 4, 7, 9, 10 };
    /// <summary>
    /// Stays null until a final ending; OnReviveRsl and Dispose both check it.
    /// </summary>
    private StageEndContext endCtx;
    /// <summary>
    /// Steps: the end panel appears, then after 1 s Step2 hands control to the vvip check, whose
    /// callback adds the coin gold and opens the end page.
    /// </summary>
    private void ShowEndUI_Step1()
    {
        Game.Instance.ui.ShowPanel(UIName.EndPanel, endCtx);
        Timer.SetTimeOut(ShowEndUI_Step2, 1f);
    }
    private bool hasRevive = false;
    private void ShowEndUI_Step2()
    {
        Game.Instance.vvip.CheckOnStageEnd(this.OnStageEnd_AfterFSVAD);
    }
    private void OnStageEnd_AfterFSVAD()
    {
        Game.Instance.data.gold.Value += coinC.addedValue;
        Game.Instance.ui.NavigateTo(UIName.EndPage, endCtx);
    }

    /// <summary>
    /// World matches skip ranking and the valid-play check: the type arrives as given, and coins
    /// are gathered only on a win.
    /// </summary>
    private void OnStageEnd_WorldMatch(StageEndContext eCtx)
    {
        bool isWin = endCtx.type == StageEndContext.Type.Win;
        ec.Emit(Event.End, endCtx);
        if (isWin) coinC.OnReclyAllCoin(player.transform.position);
        //相机旋转
        HandleCamera(endCtx);
        //船长复制
        if (isWin) HandleCaptain(endCtx);
        //关卡结束界面

        audio.PlaySe(isWin ? SE.StageWin : SE.StageLose);
        Timer.SetTimeOut(ShowEndUI_Step1_WorldMatch, isWin ? 2 : 0);
    }
    private void ShowEndUI_Step1_WorldMatch()
    {
        Game.Instance.ui.ShowPanel(UIName.EndPanel, endCtx);
        // The world-progress panel follows 3 s after the end panel, and gold is added at that
        // point.
        Timer.SetTimeOut(ShowEndUI_Step2_WorldMatch, 3);
    }
    private void ShowEndUI_Step2_WorldMatch()
    {
        Game.Instance.data.gold.Value += coinC.addedValue;
        Game.Instance.ui.ShowPanel(UIName.WorldProcessPanel, new WorldProcessPanel.VO() { isLost = endCtx.type != StageEndContext.Type.Win });
    }

    #endregion

    #region Dispose : 隔场景，不隔战局，为隔战局做铺垫
    /// <summary>
    /// Assigned in Init; CoinCtrler.Init also reads the coin pools from it.
    /// </summary>
    private PoolMgr poolMgr;
    /// <summary>
    /// Boat-death handling is removed first, so no later Boat Dead event reaches OnBoatDead during
    /// teardown. Objects created for a win are destroyed only when an end context exists. The
    /// stopwatch records the time taken by each phase.
    /// </summary>
    public void Dispose()
    {
        var sw = new Timer.Stopwatch("Stage");
        this.Listen(false);
        ec.Emit(Event.Dispose);
        sw.Record("EmitDispose");
        net.Clear();
        poolMgr.Recycle();
        sw.Record("RecyclePool");
        if (cameraF) Destroy(cameraF.gameObject);
        if (endCtx != null)
        {
            if (endCtx.winBigMesh) Destroy(endCtx.winBigMesh);
            if (endCtx.winTempCaremaTarget) Destroy(endCtx.winTempCaremaTarget);
        }
        sw.Record("DestroyObjs");
        sw.Stop(false);
    }
    #endregion

    #region 天降人

    /// <summary>
    /// Spawns an Idle human with a random yaw and an instantiated, unpooled trail. It falls to y =
    /// −1 over 1 s with InSine easing. On landing it becomes Flowing, so boats and waves can take
    /// it. The name uses humans.Count before the add.
    /// </summary>
    private void SkyDropHuman(string skinId, Vector3 pos)
    {
        Human h = poolMgr.human.Get();
        h.name = "[Human_" + humans.Count + "]";
        h.transform.position = pos;
        Vector3 rot = Vector3.zero;
        rot.y = Random.Range(0, 360);
        h.transform.localEulerAngles = rot;
        h.Init(Human.State.Idle, skinId);
        GameObject fx = Instantiate(Game.Instance.res.fxPfbs[FX.HumanDropTrail]);
        Util.SetParent001(fx.transform, h.transform);
        h.transform.DOMoveY(-1, 1f).SetEase(Ease.InSine).onComplete = () =>
        {
            h.fsm.ChangeState(Human.State.Flowing);
            Destroy(fx);
            ShowFx(FX.HumanDrodWater, h, 1);
        };
        humans.Add(h);
    }

    /// <summary>
    /// Repeats forever: waits duration seconds, then tries count drops spaced by interval seconds
    /// around the player within radius. Points outside the pool are skipped but still use up their
    /// wait. Example: duration 5, count 3 and interval 0.5 give a batch every 6.5 s.
    /// </summary>
    IEnumerator SkyDropHuman(Config.SkyDropConfig config)
    {
        while (true)
        {
            yield return new WaitForSeconds(config.duration);

            for (int i = 0; i < config.count; i++)
            {
                Vector3 randomPos = player.transform.position + RandomPos(config.radius);
                if (waterPool.IsInPool(randomPos))
                {
                    randomPos.y = config.height;
                    SkyDropHuman("0", randomPos);
                }
                yield return new WaitForSeconds(config.interval);
            }
        }
    }

    #endregion

    /// <summary>
    /// Walk leaves the boat untouched, Protect calls the hit with 0, Hurt takes 30% truncated, and
    /// Dead takes humanCount + 1.
    /// </summary>
    private enum HitResult
    {
        Walk,
        Protect,
        Hurt,
        Dead,
    }
}
