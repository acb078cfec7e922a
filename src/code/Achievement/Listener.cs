/*
 * Achievement listeners. Base holds the item list for one type, subscribes through the abstract
 * Listen as soon as it is constructed, and offers helpers that apply a value to every item.
 * MegreBoatCount follows the unlock level and forwards each new level as a condition.
 */
using MegreMode;
using MegreMode.Crtlers;
using System;
using System.Collections.Generic;
using static AdCtrler;

namespace Achieve.Listener
{
    /// <summary>
    /// Subclasses must be named after an Achieve Type value and have a public parameterless
    /// constructor, because the controller creates them by reflection.
    /// </summary>
    public abstract class Base
    {
        public static Dictionary<Type, Models.Item> types;
        public List<Models.Item> items;

        public Base()
        {
            Listen(true);
        }

        protected abstract void Listen(bool isOn);

        protected void SetCondition(int value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetCondition(value);
            }
        }

        protected void AddValue(int value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].AddValue(value);
            }
        }

        protected void AddOne()
        {
            for(int i=0;i<items.Count; i++)
            {
                items[i].AddValue(1);
            }
        }
    }

    public class MegreBoatCount : Base
    {
        protected override void Listen(bool isOn)
        {
            Mgr.Instance.model.unlockLv.Listen(isOn, On_unlockLv_VC);
        }

        /// <summary>
        /// Example: when unlockLv becomes 5, only the item with condition 5 gains one and, with
        /// target 1, is completed.
        /// </summary>
        void On_unlockLv_VC(int nv, int ov)
        {
            SetCondition(nv);
        }
    }
}
