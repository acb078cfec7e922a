/*
 * Drives one enemy's choices on a timer and writes each choice into a Context shared with the
 * enemy. OnStart decides once at once, then after a random 0.2–0.5 s delay re-decides every 0.5 s
 * until OnEnd clears the timer. Each decision either follows the player or wanders. When
 * following, the enemy's and player's states and levels pick a near, around or far movement
 * pattern, with a percent roll for a jump attack. Action methods only set ctx.targetPos and ctx's
 * action type. Stage.Instance and its player must exist when OnStart runs.
 */
using UnityEngine;

namespace EnemyAI.UseCode
{
    class Ctrler
    {
        Player p;
        Enemy e;
        Stage s;
        int timer;
        int lvDiff;

        /// <summary>
        /// Multiplies every percentage rolled in IsRandomInclude; at 1 the percentages apply as
        /// written.
        /// </summary>
        float aiCoeff = 1f;

        /// <summary>
        /// Shape of the wander target. It is used both for wandering and for drawing it in
        /// OnDrawGizmo.
        /// </summary>
        private static Tools.MoveAwayData RamMovData = new Tools.MoveAwayData() { scaleOfRange = 5, randomRange = 1, splitRange = 0, randomAngle = 130, splitAngle = 0.6f };

        /// <summary>
        /// Percent chance, while following the player, to wander instead.
        /// </summary>
        static int ramMovePsn = 30;
        /// <summary>
        /// Percent chance of a jump attack in the near branch. It is static, so InitNearAtkPsn
        /// changes it for every controller.
        /// </summary>
        static int nearAtkPsn = 20;
        public static void InitNearAtkPsn(int nearAtkPsn)
        {
            Ctrler.nearAtkPsn = nearAtkPsn;
        }

        /// <summary>
        /// Each entry is the movement shape for one ActionType chosen in Branch_AimPlayer;
        /// OnDrawGizmo draws the same data.
        /// </summary>
        static Tools.MoveAwayData NearData = new Tools.MoveAwayData() { scaleOfRange = 1, randomRange = 0.5f, splitRange = 1f, randomAngle = 10 };
        static Tools.MoveAwayData AroundData = new Tools.MoveAwayData() { scaleOfRange = 2, randomRange = 1, splitRange = 0.2f, randomAngle = 10 };
        static Tools.MoveAwayData FarData = new Tools.MoveAwayData() { scaleOfRange = 3, randomRange = 1, splitRange = 1f, randomAngle = 10 };

        public Context ctx = new Context();

        Timer.PassTimer ramMoveTimer = new Timer.PassTimer();

        /// <summary>
        /// Links the enemy and the context both ways, so the enemy reads decisions from ctx and ctx
        /// knows its owner.
        /// </summary>
        public Ctrler(Enemy e)
        {
            this.e = e;
            e.aiCtx = ctx;
            ctx.owner = e;
        }

        public void OnStart()
        {
            s = Stage.Instance;
            p = s.player;
            // The random 0.2–0.5 s delay means enemies started on the same frame begin their 0.5 s
            // cycles at different moments. The first decision is still made at once by the call
            // below.
            timer = Timer.SetTimeOut(RealStart, Random.Range(0.2f, 0.5f));

            Branch_Root();
        }

        void RealStart()
        {
            // Overwrites timer with the interval id, which is the id OnEnd later clears.
            timer = Timer.SetInterval(Branch_Root, 0.5f);
        }

        public void OnEnd()
        {
            s = null;
            p = null;
            Timer.ClearInterval(timer);
        }

        void Branch_Root()
        {
            if (Check_IsAimPleyer())
            {
                Branch_AimPlayer();
            }
            else
            {
                Branch_RandomMove();
            }
        }

        bool Check_IsAimPleyer()
        {
            // && binds tighter than ||. An enemy already aiming skips the rest. Otherwise the
            // stage must need an aimer and a 50% roll must pass before TryAim is called at all.
            return e.isAimPlayer || s.NeedAim() && IsRandomInclude(50) && s.TryAim(e);
        }

        /// <summary>
        /// Targets outside the water pool are replaced by the pool's edge point scaled by 0.9,
        /// which moves it toward the world origin.
        /// </summary>
        void ClampPos(ref Vector3 v3)
        {
            if (!s.waterPool.IsInPool(v3))
            {
                // Example: an edge point (10, 0, 0) becomes (9, 0, 0).
                v3 = s.waterPool.GetEdgePoint(v3) * 0.9f;
            }
        }

        void Branch_RandomMove()
        {
            // While the last wander's travel time is still running, the call does nothing. This
            // includes calls from Branch_AimPlayer, so that tick makes no decision.
            if (!ramMoveTimer.hasPass)
            {
                return;
            }
            // A 5% chance per wander decision to jump-attack instead.
            if (IsRandomInclude(5))
            {
                Action_JumpAtk();
                return;
            }
            // The origin is one unit ahead of where the enemy's body faces, because
            // transform.forward is a unit vector.
            Vector3 v3 = Tools.MoveAwayWith(e.transform.position + e.body.transform.forward, p.transform.position, Config.JumpAtk.upDistance, RamMovData);
            ClampPos(ref v3);
            Action_RandomMove(v3);

            // The wait is the travel time at move speed, plus a random −1 to +1 s. Example: a
            // distance of 6 at speed 3 gives 2 s, so the next wander comes 1–3 s later.
            float pass = (e.transform.position - v3).magnitude / e.indepConfig.moveSpeed;
            ramMoveTimer.Start(pass + Random.Range(-1f, 1f));
        }

        /// <summary>
        /// Checks run in priority order: a 30% wander roll, then the enemy's hit-kill state, then
        /// the player's hit-kill state, then the player's protect state. Level comes last.
        /// </summary>
        void Branch_AimPlayer()
        {
            if (IsRandomInclude(ramMovePsn))
            {
                Branch_RandomMove();
                return;
            }
            if (e.playState.isHitKill)
            {
                Branch_NearPlayer();
                return;
            }

            if (s.player.playState.isHitKill)
            {
                Branch_FarPlayer();
                return;
            }
            if (s.player.playState.isProtect)
            {
                Branch_AroundPlayer();
                return;
            }

            // Enemies of level 3 or above always close in, whatever the player's level.
            if (e.lv >= 3)
            {
                Branch_NearPlayer();
                return;
            }
            // Example: enemy level 2 against player level 1 goes near; level 1 against 2 goes far;
            // equal levels go around.
            int lvDifference = e.lv - s.player.lv;
            if (lvDifference > 0)
            {
                Branch_NearPlayer();
                return;
            }
            if (lvDifference < 0)
            {
                Branch_FarPlayer();
                return;
            }
            Branch_AroundPlayer();
        }

        /// <summary>
        /// The near branch uses nearAtkPsn (20 by default), the around branch 20% and the far
        /// branch 8% as the jump-attack chance.
        /// </summary>
        void Branch_NearPlayer()
        {
            if (IsRandomInclude(nearAtkPsn))
            {
                Action_JumpAtk();
                return;
            }
            Action_MoveWithPlayer(ActionType.Near, NearData);
        }

        void Branch_AroundPlayer()
        {
            if (IsRandomInclude(20))
            {
                Action_JumpAtk();
                return;
            }
            Action_MoveWithPlayer(ActionType.Around, AroundData);
        }
        void Branch_FarPlayer()
        {
            if (IsRandomInclude(8))
            {
                Action_JumpAtk();
                return;
            }
            Action_MoveWithPlayer(ActionType.Far, FarData);
        }

        /// <summary>
        /// Draws the movement area for the current action type. Rush and Atk draw nothing.
        /// </summary>
        public void OnDrawGizmo()
        {
            switch (ctx.actionType)
            {
                case ActionType.Far:
                    Tools.DrawGizmo(e.transform.position, p.transform.position, Config.JumpAtk.upDistance, FarData);
                    break;
                case ActionType.Around:
                    Tools.DrawGizmo(e.transform.position, p.transform.position, Config.JumpAtk.upDistance, AroundData);
                    break;
                case ActionType.Near:
                    Tools.DrawGizmo(e.transform.position, p.transform.position, Config.JumpAtk.upDistance, NearData);
                    break;
                case ActionType.RamMov:
                    Tools.DrawGizmo(e.transform.position + e.body.transform.forward, p.transform.position, Config.JumpAtk.upDistance, RamMovData);
                    break;
                case ActionType.Rush:
                    break;
                case ActionType.Atk:
                    break;
            }
        }

        void Action_RandomMove(Vector3 pos)
        {
            ctx.targetPos = pos;
            ctx.Update(ActionType.RamMov);
        }

        void Action_MoveWithPlayer(ActionType type, Tools.MoveAwayData data)
        {
            ctx.targetPos = Tools.MoveAwayWith(e.transform.position, p.transform.position, Config.JumpAtk.upDistance, data);
            ClampPos(ref ctx.targetPos);
            ctx.Update(type);
        }

        /// <summary>
        /// The attack target is the player's position at decision time. It is not clamped to the
        /// pool.
        /// </summary>
        void Action_JumpAtk()
        {
            ctx.targetPos = s.player.transform.position;
            ctx.Update(ActionType.Atk);
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so it returns 0–99. Example:
        /// percent 20 passes on 20 of 100 values, and with aiCoeff 0.5 on 10.
        /// </summary>
        bool IsRandomInclude(int percent)
        {
            return Random.Range(0, 100) < percent * aiCoeff;
        }
    }
}
