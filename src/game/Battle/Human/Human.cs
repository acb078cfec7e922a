/*
 * Pooled human that swims, rides and jumps between boats. A HumanFSM drives its states, and its
 * trigger is registered in ColliderMgr once in Awake. Skins come from pools keyed by id. A human
 * takes its boat's skin on joining and switches to the default skin on returning to water, except
 * as captain. Init subscribes to Stage's Register event and OnRecycle unsubscribes, resets the FSM
 * to Idle and returns the skin.
 */
using System;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;

public class Human : MonoBehaviour, IRecycable {
    public enum State {
        Idle,
        Captain,
        Droping,
        Flowing,
        Delaying,
        JumpIn,
        JumpOut,
        OnBoat,
        Breaking
    }
    public enum AnimeState {
        Swim,
        Captian,
        Break,
        Item,
    }
    public enum BigAnimeState {
        Stand,
        Fail,
        Victory,
        Dance,
        DanceCount = 11
    }
    /// <summary>
    /// Range with int bounds excludes the maximum, so this picks Dance1 to Dance10.
    /// </summary>
    public static string RandomDanceName { get { return BigAnimeState.Dance.ToString() + UnityEngine.Random.Range(1, (int)BigAnimeState.DanceCount); } }

    public const string LogColor = "BBEE00";
    public static Transform Root;
    public const string DefalutSkinName = "0";

    public State state;
    public Collider trg;

    public Transform meshRoot;

    public HumanFSM.FSM fsm;
    public float flowOfs;
    public Boat owner;

    public Animator anmr;

    public bool isCaptain;

    Transform skinMesh;

    [Conditional("LOG")]
    public void Log(string func, params object[] args) {
    }

    public override string ToString()
    {
        return gameObject.name;
    }

    

    protected virtual void Awake() {
        // Stores the negated height of the trigger's center.
        flowOfs = -trg.bounds.center.y;
        fsm = new HumanFSM.FSM(this, State.Idle);
        ColliderMgr.Instance.Register(trg, this);
    }
    /// <summary>
    /// The base Init, and with it ChangeSkin, runs before isCaptain is set, so a captain still gets
    /// its skin here. Later ChangeSkin calls are skipped while isCaptain holds.
    /// </summary>
    public Human Init(State startState, string id, bool isCaptain)
    {
        Init(startState, id);
        this.isCaptain = isCaptain;
        return this;
    }
    public Human Init(State startState, string id) {
        transform.localScale = Vector3.one;
        ChangeSkin(id);
        fsm.ChangeState(startState);
        Listen(true);
        return this;
    }

    public void OnRecycle() {
        Listen(false);
        fsm.ChangeState(State.Idle);
        owner = null;
        isCaptain = false;
        RecycleSkin();
    }

    public string skinId = "";
    protected void ChangeSkin(string id) {
        // Also skips a reload when the same id is already mounted under meshRoot.
        if (isCaptain || (skinId == id && skinMesh.parent == meshRoot)) { return; }
        RecycleSkin();
        skinMesh = Game.Instance.pool.humanSkinDict[id].Get().transform;
        skinMesh.SetParent001(meshRoot);
        skinId = id;
        anmr = skinMesh.GetComponent<Animator>();
    }

    protected void RecycleSkin() {
        // A skin is returned only while it is still parented under meshRoot. The id and animator
        // are cleared either way.
        if (skinId != "" && skinMesh.parent == meshRoot) {
            Game.Instance.pool.humanSkinDict[skinId]
            .Recycle(skinMesh.gameObject);
        }
        skinId = "";
        anmr = null;
    }

    void Listen(bool isOn) {
        Stage.Listen(isOn, Stage.Event.Register, OnStageRegister);
    }

    void OnStageRegister(object arg) {
        Stage.Instance.Register(this);
    }

    /// <summary>
    /// Pushes the human away from the wave by waveHit.distance. For example, a human at (2,0,0) hit
    /// by a wave at the origin with distance 3 targets (5,0,0), which is also returned.
    /// </summary>
    public Vector3 OnWaveHit(Wave wave) {
        var pos = transform.position - wave.transform.position;
        pos = pos.normalized;
        pos *= Config.Human.waveHit.distance;
        pos += transform.position;
        fsm.OnWaveHit(pos);
        return pos;
    }

    public void PlayAnime(string name) {
        anmr?.Play(name);
    }

    public void PlayAnime(AnimeState state) {
        anmr?.Play(state.ToString());
    }

    /// <summary>
    /// The owner is set before the skin changes, since the skin id is read from the owner's data.
    /// </summary>
    void SetBoat(Boat boat) {
        owner = boat;
        ChangeSkin(owner.data.humanSkinId);
    }

    public void JumpToBoatQuick(Boat boat, Transform root, PoseData data, bool isHide = false)
    {
        SetBoat(boat);
        fsm.JumpToBoatQuick(root, data, isHide);
    }

    public void JumpToBoat(Boat boat, Transform root, PoseData data, float delay, bool isHide = false) {
        SetBoat(boat);
        fsm.JumpToBoat(root, data, delay, isHide);
    }

    public void JumpToBoat(Boat boat, Transform root, PoseData data, bool isHide = false) {
        SetBoat(boat);
        fsm.JumpToBoat(root, data, isHide);
    }

    public void JumpToWater(Vector3 pos) {
        owner = null;
        // A captain keeps its skin; any other human reverts to the default skin.
        if (state != Human.State.Captain) { ChangeSkin(DefalutSkinName); }
        fsm.JumpToWater(pos);
    }
}

/// <summary>
/// Display-only human: it builds its FSM without registering a collider and returns its skin on
/// destroy.
/// </summary>
public class HumanModel : Human
{
    protected override void Awake()
    {
        fsm = new HumanFSM.FSM(this, Human.State.Idle);
    }

    public void ChangeModelSkin(string id)
    {
        ChangeSkin(id);
    }

    void OnDestroy()
    {
        RecycleSkin();
    }
}
