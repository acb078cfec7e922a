/*
 * Enemy boat run by an AI controller. It swaps in an enemy FSM and a move controller that reads
 * the AI context, starts and stops the AI with the stage and on death, and turns on the player
 * after the player damages it. In the editor, gizmos show its aim state and a line to its AI
 * target, colored by action type.
 */
using BoatNS;
using EnemyAI;
using EnemyAI.UseCode;
using UnityEngine;

public class Enemy : Boat {

    public bool isAimPlayer;
    EnemyAI.UseCode.Ctrler ai;

    public EnemyAI.Context aiCtx;

    #region Override Methods
    protected override FSM CreateFSM() {
        return new EnemyFSM(this);
    }
    protected override MoveCtrler CreateMoveCtrler() {
        return new EnemyMoveCtrler(ai.ctx, transform);
    }

    /// <summary>
    /// ai must exist before base.Awake, because base.Awake calls CreateMoveCtrler, which reads
    /// ai.ctx. indepConfig is set afterwards, so base.Awake has none yet.
    /// </summary>
    protected override void Awake()
    {
        ai = new EnemyAI.UseCode.Ctrler(this);
        base.Awake();
        
        indepConfig = Config.Enemy;
    }

    protected override void OnStageStart(object arg)
    {
        base.OnStageStart(arg);
        ai.OnStart();
    }

    protected override void OnStageEnd(object arg)
    {
        base.OnStageEnd(arg);
        ai.OnEnd();
    }

    protected override void OnDmg(Boat attacker, int dmg)
    {
        base.OnDmg(attacker, dmg);
        // Only damage dealt by the player triggers ForceAim; hits from other enemies do not.
        if (attacker.data.isPlayer) { Stage.Instance.ForceAim(this); }
    }
    protected override void OnDead() {
        ai.OnEnd();
    }
    #endregion

    #region print info
    protected UnityEngine.Color targetColor = UnityEngine.Color.green;
    protected static UnityEngine.Color lRed = new UnityEngine.Color(1, 0.5f, 0.5f);
    protected static UnityEngine.Color lBlue = new UnityEngine.Color(0.5f, 0.5f, 1);
    protected static UnityEngine.Color lGreen = new UnityEngine.Color(0.5f, 1, 0.5f);
    /// <summary>
    /// Draws nothing until aiCtx is set or while the boat is dead. A red radius-3 sphere marks a
    /// boat aiming at the player.
    /// </summary>
    void OnDrawGizmos() {
        if (aiCtx == null) { return; }
        if (playState.isDead) { return; }
        if (isAimPlayer) {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 3);
        }
        switch (aiCtx.actionType) {
            case ActionType.Atk: targetColor = Color.red; break;
            case ActionType.Near: targetColor = lRed; break;
            case ActionType.Around: targetColor = lGreen; break;
            case ActionType.Far: targetColor = lBlue; break;
            default: targetColor = Color.green; break;
        }

        GizmoUtil.DrawQLine(transform.position, aiCtx.targetPos, Color.white, targetColor);
    }
    #endregion
}
