/*
 * Shop list that builds one Item row per level and scrolls toward the player's unlock level. Init
 * publishes the static Instance first, because rows route their taps back through it to Mgr's
 * controller.
 */
using MegreMode.Crtlers;
using MegreMode.Models;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace MegreMode.Views.Buy
{
    public class Main : MonoBehaviour
    {
        public static Main Instance;
        public ScrollRect sr;
        public Item item;
        Item[] items;
        public void Init()
        {
            Instance = this;
            InitItems();
            Scroll();
        }
        void Scroll()
        {
            // There is no scrolling below unlock level 6. For example, unlock 10 with maxLv 30
            // gives max 7 and y = (30 - 7 + 2) / 30 ≈ 0.83.
            var max = MegreMode.Mgr.Instance.model.unlockLv.Value - 3;
            if (max < 3)
            {
                return;
            }
            var lvMax = MegreMode.Mgr.Instance.model.maxLv;
            sr.normalizedPosition = new Vector2(0, (float)(lvMax - max + 2) / lvMax);
        }
        public void Show()
        {

        }
        public void Hide()
        {

        }
        void Listen(bool isOn)
        {

        }
        void InitItems()
        {
            var buyItems = Mgr.Instance.model.lvs;
            this.items = new Item[buyItems.Length];
            // The scene's template row becomes level 1, and clones fill levels 2 to maxLv under
            // the same parent, so each index matches its level. All clones are made from the
            // template before any row runs Init.
            items[1] = item;
            for (int i = 2; i < buyItems.Length; i++)
            {
                var t = GameObject.Instantiate(item);
                this.items[i] = t;
                t.transform.SetParent(item.transform.parent, false);
            }
            for (int i = 1; i < buyItems.Length; i++)
            {
                this.items[i].Init(buyItems[i]);
            }
        }
        public void OnItemBuyTap(Item item)
        {
            
            Mgr.Instance.ctrler.Buy(item.model);
        }
    }
}
