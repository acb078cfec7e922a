/*
 * Builds one achievement item per entry of Config.List, groups the items by achievement type, and
 * gives each type one listener class found by reflection, which receives that type's item list. It
 * also keeps waitingRewardCount, the number of items completed but not yet rewarded. The count
 * starts from the saved state of every item and then moves up or down through state-change
 * callbacks. Init must run before waitingRewardCount is read, because it is only created there.
 */
using MegreMode;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static AdCtrler;

namespace Achieve
{
    public class Ctrler
    {
        /// <summary>
        /// Items grouped by achievement type, in Config.List order; the same list object is handed
        /// to that type's listener.
        /// </summary>
        public Dictionary<Type, List<Models.Item>> itemss= new Dictionary<Type, List<Models.Item>>();

        public Dictionary<Type, Listener.Base> listeners = new Dictionary<Type, Listener.Base>();
        /// <summary>
        /// Count of items in state CPLED_NOT_REWARD, kept in step by On_ItemState_VC.
        /// </summary>
        public Observable<int> waitingRewardCount;
       
        public Ctrler Init()
        {
            InitMC();
            return this;
        }

        void InitMC()
        {
            Assembly assembly = typeof(Listener.Base).Assembly;
            int waiting = 0;
            foreach (var v in Config.List)
            {
                Models.Item item = new Models.Item(v);
                // Items already REWARDED get no state callback, so they can never change the
                // waiting count again.
                if (item.state.Value!=Models.Item.State.REWARDED)
                {
                    if (item.state.Value==Models.Item.State.CPLED_NOT_REWARD)
                    {
                        waiting++;
                    }
                    // Only items not yet rewarded subscribe here, so On_ItemState_VC sees every
                    // later completion or reward of those items.
                    item.state.On(On_ItemState_VC);
                }
                List<Models.Item> items;
                if (!itemss.TryGetValue(v.type, out items))
                {
                    itemss[v.type] = items = new List<Models.Item>();
                }
                items.Add(item);
            }
            waitingRewardCount = new Observable<int>(waiting);

            foreach(var kv in itemss)
            {
                var type = kv.Key;
                // The listener class is looked up by the enum name under "Achieve.Listener.", for
                // example "Achieve.Listener.MegreBoatCount". A type with no matching class gets no
                // listener, and its items are never advanced.
                System.Type itype = assembly.GetType("Achieve.Listener." + type);
                if (itype != null)
                {
                    Listener.Base listener = Activator.CreateInstance(itype) as Listener.Base;
                    listeners[type] = listener; 
                    // The listener's constructor has already subscribed to its source before this
                    // assignment gives it the item list.
                    listener.items = kv.Value;
                }
            }
        }

        /// <summary>
        /// nv is the new state. Completion adds one and rewarding removes one; a change back to
        /// NOT_CPL leaves the count unchanged.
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
    }
}
