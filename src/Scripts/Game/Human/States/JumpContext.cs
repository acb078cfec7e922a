/*
 * Holds the target pose, jump config and the jump, rotation and scale tweens shared by the human's
 * jump states. CheckAndStopTweener kills only unfinished tweens. ClearTweener forgets all three
 * once they have completed.
 */
using UnityEngine;
using DG.Tweening;

namespace HumanFSM
{
    public class JumpContext
    {
        public Transform root;
        public PoseData boatPose;
        public bool isHide;
        public Vector3 poolPos;
        public Config.JumpConfig cfg;
        public Sequence _jt;
        public Tweener _rt, _st;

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
            if (_st != null && !_st.IsComplete())
            {
                _st.Kill();
                _st = null;
            }
        }
        public void ClearTweener()
        {
            _jt = null;
            _rt = null;
            _st = null;
        }
    }
}
