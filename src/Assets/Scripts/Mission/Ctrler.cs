/*
 * Builds one daily mission item per entry of Config.List, keyed by mission type. It creates a
 * listener for each type whose class exists under "Mission.Listener." and keeps waitingRewardCount
 * for missions completed but not rewarded. Init subscribes to date changes, builds everything,
 * then starts the online-time listener, which Update ticks on every call. A date change resets
 * every listener and zeroes the count.
 */
using MegreMode;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static AdCtrler;

namespace Mission
{
    public class Ctrler
    {
        public Dictionary<Type, Models.Item> items = new Dictionary<Type, Models.Item>();


        public Dictionary<Type, Listener.Base> listeners = new Dictionary<Type, Listener.Base>();

        public Observable<int> waitingRewardCount;

        /// <summary>
        /// Kept apart from listeners because only it needs Init and per-frame updates.
        /// </summary>
        Listener.OnLineTime onLine;

        public Ctrler Init()
        {
            Game.Instance.ec.On(GameEvent.OnDateChange, OnDateChange_ev);

            InitMC();

            // Requires an OnLineTime listener; without one the dictionary lookup throws
            // KeyNotFoundException.
            onLine = listeners[Type.OnLineTime] as Listener.OnLineTime;
            onLine.Init();

            return this;
        }

        /// <summary>
        /// Listener resets set items back to NOT_CPL. That new state matches neither branch of
        /// On_ItemState_VC, so the count is zeroed here directly.
        /// </summary>
        private void OnDateChange_ev(object arg)
        {
            foreach (var v in listeners) {
                v.Value.Reset();
            }
            waitingRewardCount.Value = 0;
        }

        void InitMC()
        {
            Assembly assembly = typeof(Listener.Base).Assembly;
            int waiting = 0;
            foreach (var v in Config.List)
            {
                Models.Item item = new Models.Item(v);
                if (item.state.Value == Models.Item.State.CPLED_NOT_REWARD)
                {
                    waiting++;
                }
                item.state.On(On_ItemState_VC);
                // Keyed by type, so a second config with the same type replaces the first in both
                // items and listeners.
                items[v.type] = item;

                // Example: Type.BuyBoat looks up the class "Mission.Listener.BuyBoat".
                System.Type type = assembly.GetType("Mission.Listener." + v.type);
                if (type != null)
                {
                    Listener.Base listener = Activator.CreateInstance(type) as Listener.Base;

                    listeners[v.type] = listener;
                    listener.item = item;
                }
            }

            waitingRewardCount = new Observable<int>(waiting);
        }

        /// <summary>
        /// Completion adds one and rewarding removes one; other new states leave the count alone.
        /// </summary>
        void On_ItemState_VC(int nv, int ov)
        {
            if (nv == Models.Item.State.CPLED_NOT_REWARD)
            {
                waitingRewardCount.Value++;
            }
            if (nv == Models.Item.State.REWARDED)
            {
                waitingRewardCount.Value--;
            }
        }

        /// <summary>
        /// Call each frame after Init; it only adds time while the online listener is still
        /// subscribed.
        /// </summary>
        public void Update()
        {
            onLine.OnUpdate();
        }
    }
}
