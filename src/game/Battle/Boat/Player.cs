/*
 * Player boat. It uses player FSM, movement and configuration, plays a sound on each crew gain,
 * and vibrates the device when any play state turns on. It reports level changes to Stage and can
 * revive by replaying the full recycle and start sequence in place.
 */
using System.Collections;
using System.Collections.Generic;
using BoatNS;
using UnityEngine;

#region Class: Player

public class Player : Boat {
    
    public Transform cameraTarget;

    #region Override Methods
    protected override FSM CreateFSM() {
        return new PlayerFSM(this);
    }

    protected override MoveCtrler CreateMoveCtrler() {
        return new PlayerMoveCtrler();
    }

    protected override void Awake()
    {
        base.Awake();
        // Assigned after base.Awake, so base.Awake runs without indepConfig set.
        indepConfig = Config.Player;
    }

    protected override void OnStageInit(object arg)
    {
        base.OnStageInit(arg);
        // Subscribes after base.OnStageInit has run playState.Init, and OnStageDispose removes the
        // same handlers after its base call.
        foreach (var board in playState.stateDict)
        {
            board.Value.onValueChange += OnAnyPlayStateChange;
        }
    }

    protected override void OnStageDispose(object arg)
    {
        base.OnStageDispose(arg);
        foreach (var board in playState.stateDict)
        {
            board.Value.onValueChange -= OnAnyPlayStateChange;
        }
    }

    void OnAnyPlayStateChange(bool isOn)
    {
        // Vibrates only when a state switches on; switching off is silent.
        if (isOn) PlatformTools.VibrateShortHeavy();
    }

    protected override void OnPoseLvChange(int lv, bool isUp)
    {
        base.OnPoseLvChange(lv, isUp);
        Stage.Instance.OnPlayerLvChange(lv, isUp);
    }
    #endregion

    #region Debug
    protected void OnDrawGizmos() {
        var d = Config.JumpAtk.upDistance + Config.JumpAtk.downDistance;
        Gizmos.color = Color.white;
        // Rings at 1, 2 and 3 times the jump attack's up plus down distance.
        Gizmos.DrawWireSphere(transform.position, 1 * d);
        Gizmos.DrawWireSphere(transform.position, 2 * d);
        Gizmos.DrawWireSphere(transform.position, 3 * d);
    }
    #endregion

    #region Count Control

    public override void AddHuman(Human human)
    {
        Game.Instance.audio.PlaySe(SE.AddHuman);
        base.AddHuman(human);
    }

    #endregion

    /// <summary>
    /// Ends and disposes the current stage state, recycles the boat, then rebuilds it with a fresh
    /// pooled captain and pd.startHuman crew. It re-runs stage Init and Start, and emits Revive
    /// last, once movement has begun. humanCount only numbers the new names: 40 with startHuman 3
    /// yields Human_40 to Human_42. Because it is passed by value, the caller's count is unchanged.
    /// </summary>
    public void OnRevive(PoolMgr pool, PlayerData pd, int humanCount)
    {
        OnStageEnd(null);
        OnStageDispose(null);
        OnRecycle();
        var cpt = pool.human.Get();
        cpt.Init(Human.State.Captain, pd.humanSkinId, true);
        cpt.gameObject.name = "[Human_Cpt(" + gameObject.name + ")]";
        Init(pd, cpt);
        for (int i = 0; i < pd.startHuman; i++)
        {
            var human = pool.human.Get();
            human.Init(Human.State.Idle, pd.humanSkinId);
            human.gameObject.name = "[Human_" + humanCount++ + "]";
            AddHumanQuick(human);
        }
        OnStageInit(null);
        OnStageStart(null);
        _ec.Emit(Event.Revive, this);
    }

    public Stack<Human> GetAllHumans()
    {
        return hc.GetAllHumans();
    }

}

#endregion
