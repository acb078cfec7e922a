/*
 * Runs one pooled battle boat. Awake wires the triggers, the crew controller and a state machine.
 * Init attaches player data, a captain and a skin, and subscribes to stage events. OnRecycle
 * undoes Init. Stage events then drive play: Init, Start (FSM to Moving), End and Dispose. Trigger
 * contacts are looked up in ColliderMgr and passed on to Stage. Crew changes and level changes go
 * through HumanCtrler, and a level change rescales the boat. All notifications go through one
 * static EventCenter shared by every boat, so each listener hears all boats and tells them apart
 * by the argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BoatNS;
using DG.Tweening;
using UnityEngine;

public class Boat : MonoBehaviour, IRecycable
{
    public enum AnimeName
    {
        Jump,
        Move,
        Break,
        AvatarBack,
        AvatarIdle
    }

    public enum Event
    {
        AddHuman,
        SubHuman,
        Dead,
        Revive,
        ChengeLv
    }

    public const string LogColor = "00AACC";

    /// <summary>
    /// Static, so every boat emits into this one center and a listener registered through On or
    /// Listen receives events from all boats.
    /// </summary>
    protected static EventCenter<Boat> _ec = new EventCenter<Boat>();

    public static bool canJump = false;

    public FSM.State fsmState;
    public PlayState playState;

    public Config.BoatConfig config;
    public Config.BoatIndepConfig indepConfig;

    public PlayerData data;

    public Collider bodyCld;
    public TriggerEnter bodyTE;
    public TriggerEnter headTE;
    public TriggerEnter pickTE;

    public Rigidbody rb;

    public Transform body;

    public Transform meshRoot;
    public Transform captainRoot;
    public Transform waitRoot;
    public Transform poseRoot;
    protected SingleTweener scaleST = new SingleTweener();

    public Human captain;

    public GameObject moveWaveFx, stopWaveFx;

    public FSM fsm;

    public Animator anmr;

    public MoveCtrler moveC;

    protected HumanCtrler hc;

    public static void On(Event e, Action<Boat> cb) { _ec.On(e, cb); }
    public static void Off(Event e, Action<Boat> cb) { _ec.Off(e, cb); }
    public static void Listen(bool isOn, Event e, Action<Boat> cb) {
        _ec.Listen(isOn, e, cb);
    }
    [Conditional("LOG")]
    public void Log(string func, params object[] args) {
    }

    public override string ToString()
    {
        return gameObject.name;
    }

    public int lv { get { return hc.lv; } }

    protected virtual FSM CreateFSM() {
        return new FSM(this);
    }

    protected virtual MoveCtrler CreateMoveCtrler() {
        return new MoveCtrler();
    }

    /// <summary>
    /// Scale factor per pose level, indexed directly by the level HumanCtrler reports, so lv must
    /// stay within 0 to 4. For example, lv 2 tweens the boat to scale 1.4.
    /// </summary>
    readonly static float[] poseLvScaler = new float[] { 1, 1.2f, 1.4f, 1.6f, 1.8f };

    /// <summary>
    /// CreateMoveCtrler and CreateFSM are virtual and called here, so a subclass must build
    /// anything they read before calling base.Awake. hc is created before its onLvChange event is
    /// hooked.
    /// </summary>
    protected virtual void Awake()
    {
        config = Config.Boat;
        hc = new HumanCtrler(this);
        hc.onLvChange += OnPoseLvChange;

        bodyTE.onEnter += OnBodyTriggerEnter;
        pickTE.onEnter += OnPickTriggerEnter;

        moveWaveFx.SetActive(false);
        stopWaveFx.SetActive(false);

        moveC = CreateMoveCtrler();
        fsm = CreateFSM();

        ColliderMgr.Instance.Register(bodyTE.cld, this);

        // The head trigger is removed at startup, which leaves the body and pick triggers as the
        // boat's only contact sources.
        GameObject.Destroy(headTE.gameObject);
        headTE = null;
    }

    /// <summary>
    /// Undoes leftovers from a previous use: root scale, body height and body rotation are reset
    /// before the captain and skin are attached. The FSM is forced to Idle. playState is created on
    /// the first Init only and reused on later ones.
    /// </summary>
    public virtual void Init(PlayerData data, Human captain)
    {
        Listen(true);

        this.data = data;
        this.captain = captain;

        transform.localScale = Vector3.one;
        var pos = body.localPosition;
        pos.y = 0;
        body.localPosition = pos;
        body.localRotation = Quaternion.identity;

        captain.transform.SetParent001(captainRoot);
        ChangeSkin(data.boatSkinId);

        fsm.ChangeStateForce(FSM.State.Idle);
        if (playState == null)
        {
            playState = new PlayState(this);
        }
    }

    /// <summary>
    /// Order matters here: RecycleSkin reads data.boatSkinId, so it must run before data is
    /// cleared.
    /// </summary>
    public void OnRecycle()
    {
        Listen(false);
        hc.Dispose();
        RecycleSkin();

        captain = null;
        data = null;
    }

    /// <summary>
    /// Returns the current mesh to its pool, then takes a mesh for id and parents it under
    /// meshRoot. anmr is read from meshRoot's first child, so meshRoot is expected to hold only the
    /// skin.
    /// </summary>
    protected void ChangeSkin(string id)
    {
        RecycleSkin();

        Game.Instance.pool.boatSkinDict[id].Get().transform.SetParent001(meshRoot);
        anmr = meshRoot.GetChild(0)?.GetComponent<Animator>();
    }

    /// <summary>
    /// Gives meshRoot's first child back to the pool keyed by the current data's boatSkinId. Does
    /// nothing when data is null or meshRoot has no children.
    /// </summary>
    protected void RecycleSkin()
    {
        if (data != null && meshRoot.childCount > 0)
        {
            Game.Instance.pool.boatSkinDict[data.boatSkinId].Recycle(meshRoot.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// The same handlers are passed for both on and off, so Listen(false) removes exactly what
    /// Listen(true) added. Overrides extend this list by calling base.
    /// </summary>
    protected virtual void Listen(bool isOn)
    {
        Stage.Listen(isOn, Stage.Event.Register, OnStageRegister);
        Stage.Listen(isOn, Stage.Event.Init, OnStageInit);
        Stage.Listen(isOn, Stage.Event.Start, OnStageStart);
        Stage.Listen(isOn, Stage.Event.End, OnStageEnd);
        Stage.Listen(isOn, Stage.Event.Dispose, OnStageDispose);
    }

    protected virtual void OnStageRegister(object arg)
    {
        Stage.Instance.Register(this);
    }

    protected virtual void OnStageInit(object arg)
    {
        playState.Init();
    }

    protected virtual void OnStageStart(object arg)
    {
        playState.OnStageStart(data.buffs);
        fsm.ChangeState(FSM.State.Moving);
    }

    protected virtual void OnStageEnd(object arg)
    {
        playState.isStop = true;
        // Only a boat that is Moving drops back to Idle; other states, such as Dead, are left as
        // they are.
        if (fsmState == FSM.State.Moving) fsm.ChangeState(FSM.State.Idle);
    }

    protected virtual void OnStageDispose(object arg)
    {
        playState.Dispose();
        scaleST.Dispose();
    }

    /// <summary>
    /// Knocks the boat straight away from the trigger by config.distance. For example, a boat at
    /// (0,0,0) hit from (3,0,4) with distance 5 is sent toward (-3,0,-4).
    /// </summary>
    public void OnBreak(Component trigger, Config.JumpConfig config)
    {
        Vector3 dir = transform.position - trigger.transform.position;
        fsm.Break(transform.position + dir.normalized * config.distance, config);
    }

    /// <summary>
    /// Knockback and crew loss always happen, but OnDmg runs only when the boat holds at least dmg
    /// humans. With 2 humans and dmg 3, OnDmg is skipped and SubHuman(3) still runs.
    /// </summary>
    public Stack<Human> OnBoatHit(Boat boat, int dmg)
    {
        OnBreak(boat, config.boatHit);
        if (humanCount >= dmg)
        {
            OnDmg(boat, dmg);
        }

        return SubHuman(dmg);
    }

    public Stack<Human> OnWaveHit(Wave wave, int dmg)
    {
        OnBreak(wave, config.waveHit);
        if (humanCount >= dmg)
        {
            OnDmg(wave.owner, dmg);
        }

        return SubHuman(dmg);
    }

    protected virtual void OnDmg(Boat attacker, int dmg) { }

    public void PlayAnime(AnimeName state)
    {
        if (anmr != null)
        {
            anmr.Play(state.ToString());
        }
    }

    Vector3 _tempV3;
    public void Move_Fixed(float x, float y)
    {
        // Distance per physics tick. For example, 0.02 × moveSpeed 10 × speedScale 1 gives 0.2, so
        // input (1,0) moves 0.2 units along local x. _tempV3.y is never written, so the motion
        // stays flat.
        float dt = Time.fixedDeltaTime * indepConfig.moveSpeed * playState.speedScale;
        _tempV3.x = x * dt;
        _tempV3.z = y * dt;
        transform.Translate(_tempV3);
        // Only the body mesh turns toward the motion. The root's rotation, and with it the axes
        // Translate moves along, stays unchanged.
        body.rotation = Quaternion.LookRotation(_tempV3, Vector3.up);
    }

    public void OnHumanAllDead()
    {
        Stage.Instance.OnBoatHumanAllDead(this);
    }

    protected virtual void OnDead() { }

    /// <summary>
    /// Dead is emitted before OnDead and playState.OnDead run. The captain is taken out through hc
    /// and cleared, and the FSM enters Dead last.
    /// </summary>
    public void Dead(DropItem dropItem = null)
    {
        _ec.Emit(Event.Dead, this);
        OnDead();
        playState.OnDead();

        if (dropItem != null)
        {
            dropItem.transform.position = transform.position;
        }

        hc.SubHuman(captain);
        captain = null;
        
        fsm.ChangeState(FSM.State.Dead);
    }

    protected virtual void OnPoseLvChange(int lv, bool isUp)
    {
        // Tweens the root to the new level's scale over 0.25 s, then notifies ChengeLv listeners.
        scaleST.tween = transform.DOScale(poseLvScaler[lv], 0.25f);
        _ec.Emit(Event.ChengeLv, this);
    }

    /// <summary>
    /// Switches physical contact on or off as a whole: the collider and both triggers are toggled
    /// together, and the rigidbody turns kinematic while contact is off.
    /// </summary>
    public void SetRCT(bool isOn)
    {
        bodyCld.gameObject.SetActive(isOn);
        bodyTE.gameObject.SetActive(isOn);
        pickTE.gameObject.SetActive(isOn);
        rb.isKinematic = !isOn;
    }

    /// <summary>
    /// Colliders missing from ColliderMgr are ignored. Boats and humans are forwarded to Stage, and
    /// every other registered type is dropped.
    /// </summary>
    void OnBodyTriggerEnter(Collider cld)
    {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null)
        {
            return;
        }
        switch (cInfo.type)
        {
            case ColliderType.Boat:
                Stage.Instance.OnBoatHitBoat(this, cInfo.boat);
                break;
            case ColliderType.Human:
                Stage.Instance.OnBoatHitHuman(this, cInfo.human);
                break;
        }
    }

    void OnHeadTriggerEnter(Collider cld)
    {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null)
        {
            return;
        }
        switch (cInfo.type)
        {
            case ColliderType.Boat:
                Stage.Instance.OnBoatHitBoat(this, cInfo.boat);
                break;
            case ColliderType.Human:
                Stage.Instance.OnBoatHitHuman(this, cInfo.human);
                break;
        }
    }

    /// <summary>
    /// The pick trigger reacts to humans only.
    /// </summary>
    void OnPickTriggerEnter(Collider cld)
    {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null)
        {
            return;
        }
        switch (cInfo.type)
        {
            case ColliderType.Human:
                Stage.Instance.OnBoatHitHuman(this, cInfo.human);
                break;
        }
    }
    #region 人数控制
    public int humanCount { get { return hc.count; } }

    /// <summary>
    /// Emits AddHuman after the controller has accepted the human. AddHumanQuick below adds without
    /// emitting any event.
    /// </summary>
    public virtual void AddHuman(Human human)
    {
        hc.AddHuman(human);
        _ec.EmitQuiet(Event.AddHuman, this);
    }

    public void AddHumanQuick(Human human)
    {
        hc.AddHumanQuick(human);
    }

    /// <summary>
    /// The event fires after removal, so listeners read the reduced humanCount.
    /// </summary>
    public Stack<Human> SubHuman(int count)
    {
        var rt = hc.SubHuman(count);
        _ec.EmitQuiet(Event.SubHuman, this);
        return rt;
    }
    #endregion
    #region Class

    public class SkinUnlockType
    {
        public const int NOT_SHOW = -1;
        public const int GOLD = 1;
        public const int DIAM = 2;
        public const int VEDIO = 3;
        public const int MEGRE = 4;
    }

    #endregion
}
