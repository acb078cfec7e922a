/*
 * Drives an enemy boat's movement from its AI context instead of touch input. While a move handler
 * is listening, a fixed-update timer turns a simulated joystick vector toward aiCtx.targetPos on
 * each tick and passes it to the handler.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BoatNS
{
    public class EnemyMoveCtrler : MoveCtrler
    {
        EnemyAI.Context aiCtx;
        Transform transform;
        /// <summary>
        /// Timer id; -1 means no timer is registered.
        /// </summary>
        int timer = -1;
        Vector2 curTouch;
        UnityAction<Vector2> OnMove;
        UnityAction OnMoveStop;
        public EnemyMoveCtrler(EnemyAI.Context aiCtx, Transform transform)
        {
            this.aiCtx = aiCtx;
            this.transform = transform;
        }

        public override bool isOnDrag => true;

        public override void ListenMove(bool isOn, UnityAction<Vector2> handler)
        {
            OnMove = isOn ? handler : null;
            if (isOn)
            {
                timer = Timer.SetFixUpdate(Update);
            }
            else
            {
                Timer.ClearTimer(timer);
                timer = -1;
            }
        }
        void Update()
        {
            // When jumping is allowed and the AI is attacking, this tick stops movement instead of
            // steering.
            if (Boat.canJump && aiCtx.actionType == EnemyAI.ActionType.Atk)
            {
                OnMoveStop?.Invoke();
                return;
            }

            if (aiCtx.isDirty)
            {
                var dir = aiCtx.targetPos - transform.position;
                var tch = new Vector2(dir.x, dir.z);
                if (tch.magnitude > 0.2f)
                {
                    // The direction eases 10% of the way toward the target heading per tick.
                    // Within 0.2 units the dirty flag clears, and the last direction keeps being
                    // sent.
                    curTouch = Vector2.Lerp(curTouch, tch.normalized, 0.1f);
                }
                else aiCtx.isDirty = false;
            }

            OnMove.Invoke(curTouch);
        }
        public override void ListenMoveStop(bool isOn, UnityAction handler)
        {
            OnMoveStop = isOn ? handler : null;
        }

        public override void ListenMoveStart(bool isOn, UnityAction handler) { }
    }
}
