/*
 * Holds the jump target, config and running tweens shared by the boat's jump states.
 * CheckAndStopTweener kills unfinished tweens and stops the coroutine through _rcOwner.
 * ClearTweener only drops the references once the tweens have finished on their own.
 */
using UnityEngine;
using DG.Tweening;

namespace BoatNS
{
    public class JumpContext
    {
        public Transform root;
        public PoseData boatPose;
        public bool isHide;
        public Vector3 poolPos;
        public Config.JumpConfig cfg;
        public Sequence _jt;
        public Tweener _rt;
        public Coroutine _rc;
        /// <summary>
        /// The FSM assigns the boat here; CheckAndStopTweener needs it to stop _rc.
        /// </summary>
        public MonoBehaviour _rcOwner;

        public void CheckAndStopTweener()
        {
            if (_jt != null && !_jt.IsComplete())
            {
                _jt.Kill();
                _jt = null;
            }
            if (_rt != null && !_rt.IsComplete())
            {
                _rt.Kill();
                _rt = null;
            }
            if (_rc != null)
            {
                _rcOwner.StopCoroutine(_rc);
                _rc = null;
            }
        }
        public void ClearTweener()
        {
            _jt = null;
            _rt = null;
            _rc = null;
        }
    }
}
