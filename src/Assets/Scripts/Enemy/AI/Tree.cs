/*
 * A small behaviour tree. Condition nodes return the child to follow, and Action nodes are timed
 * by duration. Each Tree.Run walks from the root, and a node runs only when there is no current
 * action, its lv is higher than the current action's lv, or the current action's duration has
 * passed. Starting an action stops the previous one. After the walk, the current action gets one
 * Update per Run.
 */
using System;
using UnityEngine;
namespace AITree
{
    // 节点
    [Serializable] public class Node
    {
        /// <summary>
        /// Priority compared against the running action's lv in Tree.CanRun.
        /// </summary>
        public int lv;

        public virtual Type type
        {
            get
            {
                return Type.Null;
            }
        }

        public enum Type
        {
            Null,
            Action,
            Condiction
        }
    }

    // 动作节点
    [Serializable] public class Action : Node
    {
        /// <summary>
        /// Seconds measured with Time.time from the last Run call.
        /// </summary>
        public float duration; // 持续时间

        private float _startTime; // 开始记录时间

        public override Type type
        {
            get
            {
                return Type.Action;
            }
        }
        protected virtual void OnStart()
        {

        }
        protected virtual void OnEnd()
        {

        }
        protected virtual void OnUpdate()
        {

        }

        // 运行 开始一个动作
        public void Run()
        {
            _startTime = Time.time;
            OnStart();
        }
        // 更新动作
        public void Update()
        {
            OnUpdate();
        }

        /// <summary>
        /// Example: started at Time.time 10 with duration 1, it is true from 11 on.
        /// </summary>
        public bool HasPass()
        {
            return Time.time - _startTime >= duration;
        }
        // 施放 结束一个动作
        public void Stop()
        {
            OnEnd();
        }
    }

    // 条件节点
    public class Condiction : Node
    {
        public override Type type
        {
            get
            {
                return Type.Condiction;
            }
        }
        protected virtual Node OnUpdate()
        {
            return null;
        }

        /// <summary>
        /// Returns the child chosen by OnUpdate. The base class returns null.
        /// </summary>
        public Node Run()
        {
            return OnUpdate();
        }
    }

    [Serializable] public class Tree
    {
        public Node root;
        private string curActionName;

        [SerializeField] private Action curAct;

        /// <summary>
        /// The walk may start a new action first. Update is then called on whichever action is
        /// current, including one started in this same call.
        /// </summary>
        public void Run()
        {
            Run(root);

            if (curAct != null)
            {
                curAct.Update();
            }
        }

        /// <summary>
        /// Returns true only when an action was started somewhere below this node.
        /// </summary>
        private bool Run(Node node)
        {
            if (!CanRun(node.lv))
            {
                return false;
            }
            switch (node.type)
            {
                case Node.Type.Action:
                    // When the same action is picked again, it is stopped and restarted, which
                    // resets its start time.
                    if (curAct != null)
                    {
                        curAct.Stop();
                    }
                    Action act = node as Action;
                    act.Run();
                    curAct = act;
                    return true;
                case Node.Type.Condiction:
                    // The chosen child passes through CanRun again against the same current
                    // action.
                    return Run((node as Condiction).Run());
                case Node.Type.Null:
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Example: current action lv 100, not yet passed, and root lv 0 gives false, so the whole
        /// walk stops. The current action keeps running until its duration ends. Equal lv also
        /// gives false.
        /// </summary>
        private bool CanRun(int lv)
        {
            if (curAct == null)
            {
                return true;
            }
            if (curAct.lv < lv)
            {
                return true;
            }
            if (curAct.HasPass())
            {
                return true;
            }
            return false;
        }
    }
}
