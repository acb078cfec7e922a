/*
 * Helpers shared by the human states: trigger toggling, the stage's water effect and clamping into
 * the water pool.
 */
using UnityEngine;
using EnumFSM_Context;

namespace HumanFSM
{
    class StateBase : State<Human.State, Human, Context>
    {
        /// <summary>
        /// Calls are removed at compile time unless LOG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("LOG")]
        protected void Log(string func, params object[] args)
        {
        }

        protected void SetRbTrg(bool isOn)
        {
            owner.trg.enabled = isOn;
        }
        protected void WaterFX()
        {
            Stage.Instance.ShowHumanWaterFx(owner);
        }

        protected static void ClampPos(ref Vector3 point)
        {
            Stage.Instance.waterPool.Clamp(ref point);
        }
    }
}
