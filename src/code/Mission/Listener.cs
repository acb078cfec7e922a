/*
 * Mission listeners. Each subscribes in its constructor, adds progress to its item on matching
 * events, and unsubscribes once the item reports completion. Reset clears the item and
 * resubscribes a listener that had stopped. OnLineTime instead counts whole online minutes from
 * timestamps while the app is shown, ticked by the controller.
 */
using MegreMode;
using MegreMode.Crtlers;
using System;
using System.Collections.Generic;
using static AdCtrler;

namespace Mission.Listener
{
    public abstract class Base
    {
        public static Dictionary<Type, Models.Item> types;

        public Models.Item item;

        /// <summary>
        /// Subscribes even for an item saved as completed; the first event then returns true and
        /// unsubscribes.
        /// </summary>
        public Base()
        {
            Listen(true);
        }

        protected abstract void Listen(bool isOn);

        /// <summary>
        /// 监听后调用完成统计
        /// （完成后取消监听）
        /// </summary>
        protected void AddValue(int value)
        {
            // True also means it was already complete, so any stray event ends the subscription.
            if (item.AddValue(value))
            {
                Listen(false);
            }
        }

        protected void AddOne()
        {
            if (item.AddValue(1))
            {
                Listen(false);
            } 
        }

        public virtual void Reset()
        {
            // Taken before item.Reset, which sets the state back to NOT_CPL.
            bool wasStopped = item.state.Value != Models.Item.State.NOT_CPL;
            item.Reset();
            if (wasStopped)
            {
                Listen(false);
                Listen(true);
            }
        }
    }

    public class BuyBoat : Base
    {
        protected override void Listen(bool isOn)
        {
            if (isOn)
            {
                Mgr.Instance.ctrler.onBuyRsl += OnMegreBuy;
            }
            else
            {
                Mgr.Instance.ctrler.onBuyRsl -= OnMegreBuy;
            }
        }

        void OnMegreBuy(Crtler.BuyResultInfo info)
        {
            // Only the two success results count; any other buy result is ignored.
            if (info.rsl != MegreMode.Crtlers.Crtler.BuyResult.SuccessCurr1 && info.rsl != MegreMode.Crtlers.Crtler.BuyResult.SuccessCurr2)
            {
                return;
            }
            AddOne();
        }
    }

    public class MergeBoat : Base
    {
        protected override void Listen(bool isOn)
        {
            if (isOn)
            {
                Mgr.Instance.ctrler.onPosMegre += OnPosMegre;
            }
            else
            {
                Mgr.Instance.ctrler.onPosMegre -= OnPosMegre;
            }
        }

        void OnPosMegre(int pos)
        {
            AddOne();
        }
    }

    public class Lottery : Base
    {
        protected override void Listen(bool isOn)
        {
            LotteryPanel.count.Listen(isOn, On_LotteryPanel_count_VC);
        }

        void On_LotteryPanel_count_VC(int nv, int ov)
        {
            // Counts one per decrease of the lottery count, however large the drop; increases are
            // ignored.
            if (ov>nv)
            {
                AddOne();
            }
        }
    }

    public class UnlockBoat: Base
    {
        protected override void Listen(bool isOn)
        {
            Mgr.Instance.model.unlockLv.Listen(isOn, On_unlockLv_VC);
        }

        void On_unlockLv_VC(int nv, int ov)
        {
            // Any change of unlockLv counts as one unlock.
            AddOne();
        }
    }


    public class WatchAd : Base
    {
        protected override void Listen(bool isOn)
        {
            Game.Instance.ec.Listen(isOn,GameEvent.AdVideoRsl, On_AdVideoRsl_ev);
        }

        void On_AdVideoRsl_ev(object e)
        {
            // The event argument is cast to AdCtrler.Context; only successful ad results count.
            AdCtrler.Context ctx = e as AdCtrler.Context;
            if (!ctx.rsl.isSuccess)
            {
                return;
            }
            AddOne();
        }
    }

    public class OnLineTime : Base
    {
        /// <summary>
        /// Follows the subscription state, so OnUpdate stops adding time once the mission
        /// completes.
        /// </summary>
        bool isLisen;

        /// <summary>
        /// ts is the last timestamp in seconds that time was counted from. passS is the total
        /// online seconds for today.
        /// </summary>
        int ts;
        int passS;

        protected override void Listen(bool isOn)
        {
            isLisen = isOn;
            Game.Instance.ec.Listen(isOn, GameEvent.OnAppShow, OnAppShow_ev);
            Game.Instance.ec.Listen(isOn, GameEvent.OnAppHide, OnAppHide_ev);
        }

        /// <summary>
        /// Starts counting now, from the saved minutes, so a partial minute from before is dropped.
        /// </summary>
        public void Init()
        {
            ts = Timestamp.Second;
            // Example: a saved 3 minutes gives 180 seconds.
            passS = item.cur.Value * 60;
        }

        /// <summary>
        /// Called by Mission.Ctrler.Update; does nothing after the listener has unsubscribed.
        /// </summary>
        public void OnUpdate()
        {
            if (isLisen)
            {
                AddTime();
            }
        }

        /// <summary>
        /// Zeroes the item first, so Init restarts from 0 seconds at the current time.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Init();
        }

        void OnAppShow_ev(object e)
        {
            // Restarts from now, so time spent hidden is not counted.
            ts = Timestamp.Second;
        }

        void OnAppHide_ev(object e)
        {
            AddTime();
        }

        /// <summary>
        /// Example: passS 180 plus 130 new seconds gives 310, which is 5 minutes; with cur 3 it
        /// adds 2. Reaching target 10 completes the mission and stops listening.
        /// </summary>
        void AddTime()
        {
            passS += Timestamp.Second - ts;
            ts = Timestamp.Second;

            // Integer division drops leftover seconds, which stay in passS for later calls.
            int newMin = passS / 60;

            AddValue(newMin - item.cur.Value);
        }
    }
}
