/*
 * Manages the crew standing on a boat, split into a wait stack and a pose stack. Pose groups
 * loaded from a JSON resource are chained through next and prev, and each has a size and a slot
 * layout. When adding humans brings the crew up to the next group's size, the level rises;
 * removals step back down and re-seat everyone. Humans who leave jump to a random spot in the
 * water near the boat, and losing the last one calls the boat's OnHumanAllDead. Placements go
 * through Human.JumpToBoat with delays, so the moves are staggered.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace BoatNS
{
    public class HumanCtrler
    {
        /// <summary>
        /// Slot data for humans beyond the available wait slots; it is always used with a final
        /// argument of true.
        /// </summary>
        static PoseData emptyConfig = new PoseData();
        static PoseData[] waitConfig;
        static PoseGroupData[] poseGrps;
        static HumanCtrler()
        {
            // Loaded once for all instances. poseGrps[0] is the starting group, and waitConfig
            // holds the wait slots.
            poseGrps = PoseData.NonSerialize(Resources.Load<TextAsset>("Json/PoseConfig").text, out waitConfig);
        }


        Boat boat;
        Stack<Human> waitList = new Stack<Human>();
        Stack<Human> poseList = new Stack<Human>();
        /// <summary>
        /// Reused result buffer returned by SubHuman(int); its contents change on the next call.
        /// </summary>
        Stack<Human> _tempList = new Stack<Human>();
        PoseGroupData curPose;

        public HumanCtrler(Boat boat)
        {
            this.boat = boat;
            curPose = poseGrps[0];
        }
        public void Dispose()
        {
            curPose = poseGrps[0];
            lv = 0;
            waitList.Clear();
            poseList.Clear();
            _tempList.Clear();
        }

        public int count => waitList.Count + poseList.Count;
        public int lv { get; protected set; }
        public event Action<int, bool> onLvChange;

        void PoseLvChange(bool isAdd)
        {
            if (isAdd)
            {
                lv++;
                curPose = curPose.next;
                onLvChange?.Invoke(lv, true);
            }
            else
            {
                lv--;
                curPose = curPose.prev;
                onLvChange?.Invoke(lv, false);
            }
        }
        /// <summary>
        /// Places a human at once, always on the wait stack, without checking pose levels. With 3
        /// wait slots, the 1st to 3rd humans take waitConfig[0..2] and the 4th onward get
        /// emptyConfig.
        /// </summary>
        public void AddHumanQuick(Human human)
        {
            waitList.Push(human);
            if (waitList.Count > waitConfig.Length)
            {
                human.JumpToBoatQuick(boat, boat.waitRoot, emptyConfig, true);
            }
            else
            {
                human.JumpToBoatQuick(boat, boat.waitRoot, waitConfig[waitList.Count - 1], false);
            }
        }
        public void AddHuman(Human human)
        {
            waitList.Push(human);
            // Example: pose 3, wait 1 and next.size 5. Adding one makes 5, so the level rises and
            // waiting humans fill the new group's extra slots.
            if (waitList.Count + poseList.Count >= curPose.next.size)
            {
                PoseLvChange(true);
                ChangePose_Add(curPose.datas);
            }
            else
            {
                AddOneWait(human);
            }
        }
        public Stack<Human> SubHuman(int count)
        {
            _tempList.Clear();
            // A count of zero also lands here and returns an empty buffer.
            if (waitList.Count >= count)
            {
                //仅待机
                JumpWater(waitList, count, _tempList);

            }
            else if (waitList.Count + poseList.Count >= count)
            {
                //待机+布局
                JumpWater(poseList, count - waitList.Count, _tempList);
                JumpWater(waitList, waitList.Count, _tempList);
                // Example: wait 2, pose 6, count 5. Three pose humans and two waiting humans
                // leave, then the level drops until curPose.size is at most 3.
                while (curPose.size > poseList.Count)
                {
                    PoseLvChange(false);
                }
                ChangePose_Sub(curPose.datas);
            }
            else
            {
                //全掉
                JumpWater(waitList, waitList.Count, _tempList);
                JumpWater(poseList, poseList.Count, _tempList);
                // The group is reset to the first one and the boat is signalled.
                curPose = poseGrps[0];
                OnHumanAllDead();
            }

            return _tempList;
        }
        /// <summary>
        /// Removes one human, taking a waiting one first. When a pose human leaves, the level drops
        /// one step and the rest are re-seated. If nobody is left, it returns null and signals the
        /// boat.
        /// </summary>
        public Human SubHuman()
        {
            Human human;
            if (waitList.Count > 0)
            {
                human = waitList.Pop();
                OnHumanJumpWater(human);
            }
            else if (poseList.Count == 0)
            {
                OnHumanAllDead();
                human = null;
            }
            else
            {
                human = poseList.Pop();
                OnHumanJumpWater(human);
                PoseLvChange(false);
                ChangePose_Sub(curPose.datas);
            }
            return human;
        }
        /// <summary>
        /// Only plays the jump into the water; the human stays in its stack and the level is
        /// unchanged.
        /// </summary>
        public void SubHuman(Human human)
        {
            OnHumanJumpWater(human);
        }
        void ChangePose_Add(PoseData[] datas)
        {
            var newPoseList = new Stack<Human>();
            //已有的+排到尾部
            var oriPoseCount = poseList.Count;
            Human temp;
            // Popping reverses the old stack, so existing pose humans take the first slots in a
            // new order. Waiting humans then fill slots from oriPoseCount up to datas.Length.
            // waitList must hold enough humans, or Pop throws InvalidOperationException.
            for (int i = 0; i < oriPoseCount; i++)
            {
                temp = poseList.Pop();
                newPoseList.Push(temp);
                // The delay grows by jumpInterval per slot, so the humans land one after another.
                temp.JumpToBoat(boat, boat.poseRoot, datas[i], i * Config.Pose.jumpInterval, false);
            }
            //待机到布局
            for (int i = oriPoseCount; i < datas.Length; i++)
            {
                temp = waitList.Pop();
                newPoseList.Push(temp);
                temp.JumpToBoat(boat, boat.poseRoot, datas[i], i * Config.Pose.jumpInterval, false);
            }
            poseList = newPoseList;
        }
        /// <summary>
        /// Re-seats every current pose human: first into the group's slots, then into the wait
        /// slots, and the rest onto waitRoot with emptyConfig.
        /// </summary>
        void ChangePose_Sub(PoseData[] datas)
        {
            var from = poseList;
            poseList = new Stack<Human>();

            // In switch mode each batch spreads its jumps over switchTime. Otherwise the start
            // offsets keep the jumpInterval delay counting across all three batches.
            if (Config.Pose.isSwitch)
            {
                if (from.Count > 0) JumpWithPose(from, poseList, datas, boat.poseRoot);
                if (from.Count > 0) JumpWithPose(from, waitList, waitConfig, boat.waitRoot);
                if (from.Count > 0) JumpWithPose(from, waitList, boat.waitRoot);
            }
            else
            {
                if (from.Count > 0) JumpWithPose(from, poseList, datas, boat.poseRoot, 0);
                if (from.Count > 0) JumpWithPose(from, waitList, waitConfig, boat.waitRoot, datas.Length);
                if (from.Count > 0) JumpWithPose(from, waitList, boat.waitRoot, datas.Length + waitConfig.Length);
            }
        }
        void JumpWithPose(Stack<Human> from, Stack<Human> to, PoseData[] datas, Transform root, int start)
        {
            // Moves at most datas.Length humans. The slot index is i - start, while the delay uses
            // i.
            var end = Mathf.Min(datas.Length, from.Count) + start;
            Human hm;
            for (int i = start; i < end; i++)
            {
                hm = from.Pop();
                to.Push(hm);
                hm.JumpToBoat(boat, root, datas[i - start], i * Config.Pose.jumpInterval, false);
            }
        }
        void JumpWithPose(Stack<Human> from, Stack<Human> to, Transform root, int start)
        {
            var end = from.Count + start;
            Human hm;
            for (int i = start; i < end; i++)
            {
                hm = from.Pop();
                to.Push(hm);
                hm.JumpToBoat(boat, root, emptyConfig, i * Config.Pose.jumpInterval, true);
            }
        }
        void JumpWithPose(Stack<Human> from, Stack<Human> to, PoseData[] datas, Transform root)
        {
            var count = Mathf.Min(datas.Length, from.Count);
            // switchTime is shared out within this batch; from is non-empty at every call.
            var interval = Config.Pose.switchTime / count;
            Human hm;
            for (int i = 0; i < count; i++)
            {
                hm = from.Pop();
                to.Push(hm);
                hm.JumpToBoat(boat, root, datas[i], i * interval, false);
            }
        }
        void JumpWithPose(Stack<Human> from, Stack<Human> to, Transform root)
        {
            var count = from.Count;
            var interval = Config.Pose.switchTime / count;
            Human hm;
            for (int i = 0; i < count; i++)
            {
                hm = from.Pop();
                to.Push(hm);
                hm.JumpToBoat(boat, root, emptyConfig, i * interval, true);
            }
        }
        void AddOneWait(Human human)
        {
            // The human has already been pushed, so waitList.Count - 1 is its slot index.
            if (waitList.Count > waitConfig.Length)
            {
                human.JumpToBoat(boat, boat.waitRoot, emptyConfig, true);
            }
            else
            {
                human.JumpToBoat(boat, boat.waitRoot, waitConfig[waitList.Count - 1], false);
            }
        }
        void JumpWater(Stack<Human> fromList, int count, Stack<Human> toList)
        {
            Human hm;
            for (int i = 0; i < count; i++)
            {
                hm = fromList.Pop();
                OnHumanJumpWater(hm);
                toList.Push(hm);
            }
        }
        void OnHumanJumpWater(Human human)
        {
            // A random landing spot within Config.Pose.jumpWater.distance of the boat, at the
            // boat's own height.
            var dis = Random.insideUnitSphere * Config.Pose.jumpWater.distance;
            dis.y = 0;
            human.JumpToWater(boat.transform.position + dis);
        }
        void OnHumanAllDead()
        {
            boat.OnHumanAllDead();
        }

        /// <summary>
        /// Hands every human to the caller, waiting ones first so pose humans end on top. Dispose
        /// then resets the level and the group without raising onLvChange.
        /// </summary>
        public Stack<Human> GetAllHumans()
        {
            var humans = new Stack<Human>();
            MoveHumans(humans, waitList);
            MoveHumans(humans, poseList);
            Dispose();
            return humans;
        }
        void MoveHumans(Stack<Human> to, Stack<Human> from)
        {
            while (from.Count > 0)
                to.Push(from.Pop());
        }

        #region ### Debug
        /// <summary>
        /// Calls to this method are compiled out unless the LOG symbol is defined.
        /// </summary>
        [Conditional("LOG")]
        void Log(string func, params object[] args)
        {
        }
        #endregion
    }
}
