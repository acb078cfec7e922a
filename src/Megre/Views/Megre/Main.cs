/*
 * Board view for the merge mode. Init clones one slot per position, mirrors the controller's item
 * list into the slots by index and sends merge events to the Anime effect. It then schedules
 * CulRects_Force to record each slot's rect and the delete area's rect in dragRoot space. When a
 * drag ends, the drop point is matched against those rects to call the controller's Drop or
 * Delete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MegreMode.Crtlers;
namespace MegreMode.Views.Megre
{
    public class Main : MonoBehaviour
    {

        public static Sprite[] sps;
        public RectTransform dragRoot;
        public Item item;
        public RectTransform deleteArea;
        public Drag drag;
        public Anime anime;
        public static Main Instance;
        Item[] items;
        Crtler crtler;

        RectInfo[] ris;
        public void Init()
        {
            Instance = this;
            deleteArea.gameObject.SetActive(false);
            drag.gameObject.SetActive(false);
            anime.gameObject.SetActive(false);
            CloneItems(item);
            crtler = Mgr.Instance.ctrler;
            // The callback's index is a board position, so items[i] must be the slot whose pos is
            // i.
            crtler.items.OnAndInit(On_Item_VC);
            crtler.onPosMegre += OnPosMegre;
            Timer.SetTimeOut(CulRects_Force, 0f);
        }

        /// <summary>
        /// Clones are created in position order under the template's parent, and the template is
        /// destroyed afterwards. This leaves exactly MEGRE_POS_COUNT slots, each with pos equal to
        /// its index.
        /// </summary>
        void CloneItems(Item pfb)
        {
            var count = MegreMode.Const.MEGRE_POS_COUNT;
            var parent = pfb.transform.parent;
            items = new Item[count];
            for (int i = 0; i < count; i++)
            {
                var t = GameObject.Instantiate(pfb);
                items[i] = t;
                t.Init(i);
                t.transform.SetParent(parent, false);

            }
            GameObject.Destroy(pfb.gameObject);
        }
        void CulRects_Force()//强制重绘
        {


            int itemRs = MegreMode.Const.MEGRE_POS_COUNT;
            // One extra entry at the end holds the delete area, so GetRectInfo tests the slots
            // first and a slot wins wherever it overlaps the delete area.
            ris = new RectInfo[itemRs + 1];
            var trans = dragRoot;
            var items0Parent = items[0].transform.parent;
            items0Parent.gameObject.SetActive(false);
            for (int i = 0; i < itemRs; i++)
            {

                var releasItem = items[i];
                (ris[i] = CulRect_Force(trans, i, releasItem.GetComponent<RectTransform>(), RectInfo.Type.Item)).item = releasItem;
            }
            items0Parent.gameObject.SetActive(true);
            ris[itemRs] = CulRect_Force(trans, itemRs, deleteArea, RectInfo.Type.Delete);
        }

        /// <summary>
        /// SetParent keeps world position by default, so after rt moves under target its
        /// localPosition is in target's space. The rect is built with that point as its center,
        /// which matches the real area only for a centered pivot; e.g. local (200, -100) and size
        /// (160, 160) give Rect(120, -180, 160, 160). The sibling index is restored because
        /// SetParent moves rt to the end of its parent.
        /// </summary>
        RectInfo CulRect_Force(Transform target, int pos, RectTransform rt, RectInfo.Type type)
        {
            var parent = rt.parent;
            var siblIndex = rt.GetSiblingIndex();
            rt.SetParent(target);
            var ri = new RectInfo();
            ri.rect = new Rect(rt.localPosition - ((Vector3)rt.rect.size * 0.5f), rt.rect.size);
            ri.type = type;
            ri.pos = pos;
            ri.rt = rt;
            rt.SetParent(parent);
            rt.SetSiblingIndex(siblIndex);
            return ri;
        }


        void DebugRects()
        {
            var rootRt = UIMgr.Tools.AddEmptyFullChild("DebugRects", transform.parent);
            for (int i = 0; i < ris.Length; i++)
            {
                var o = ris[i];
                var rt = UIMgr.Tools.AddEmptyChild("r_" + i, rootRt);
                rt.anchorMin = rt.anchorMax = rt.pivot = Vector2.zero;
                rt.sizeDelta = o.rect.size;
                rt.localPosition = o.rect.position;
                rt.gameObject.AddComponent<Image>();
            }
        }
        void On_Item_VC(int i, MegreMode.Crtlers.Item nv, MegreMode.Crtlers.Item ov)
        {
            items[i].Set(nv);
        }
        void OnPosMegre(int pos)
        {
            anime.Show(items[pos]);
        }


        public void OnItemBeginDrag(Item item, PointerEventData eventData)
        {
            SingletonMono<Game>.Instance.audio.PlaySe(SE.PickBoat);
            deleteArea.gameObject.SetActive(true);
            drag.Show(item);
        }
        public void OnItemDrag(Item item, PointerEventData eventData)
        {
            // The ghost follows the pointer at world coordinates on dragRoot's plane.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(dragRoot, eventData.position, eventData.pressEventCamera, out Vector3 fsPos);
            drag.transform.position = fsPos;

        }
        public void OnItemEndDrag(Item item, PointerEventData eventData)
        {
            SingletonMono<Game>.Instance.audio.PlaySe(SE.PickBoat);
            // The drop point is taken in dragRoot local space, the same space as the stored rects.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(dragRoot, eventData.position, eventData.pressEventCamera, out Vector2 sPos);
            drag.gameObject.SetActive(false);
            deleteArea.gameObject.SetActive(false);
            var ri = GetRectInfo(sPos);
            if (ri == null) return;
            switch (ri.type)
            {
                case RectInfo.Type.Item:
                    // Dropping on the slot the drag came from does nothing, and a point outside
                    // every rect also leaves the board unchanged.
                    if (item.pos == ri.pos) return;
                    Mgr.Instance.ctrler.Drop(item.pos, ri.pos);
                    break;
                case RectInfo.Type.Delete:

                    Mgr.Instance.ctrler.Delete(item.pos);
                    break;
            }
        }


        /// <summary>
        /// One hit area. rect is in dragRoot local space, and pos is the slot index, or
        /// MEGRE_POS_COUNT for the delete area. item is set only for slots.
        /// </summary>
        public class RectInfo
        {
            public enum Type { Item, Delete }
            public Type type;
            public Rect rect;
            public int pos;
            public Item item;
            public RectTransform rt;
        }
        RectInfo GetRectInfo(Vector2 sPos)
        {
            for (int i = 0; i < ris.Length; i++)
            {
                if (RectContentV2(ris[i].rect, sPos)) return ris[i];
            }
            return null;
        }
        /// <summary>
        /// Edges count as inside, so a point on a shared border resolves to the earlier entry in
        /// ris.
        /// </summary>
        bool RectContentV2(Rect rect, Vector2 v2)
        {
            if (v2.x > rect.xMax) return false;
            if (v2.x < rect.xMin) return false;
            if (v2.y > rect.yMax) return false;
            if (v2.y < rect.yMin) return false;
            return true;
        }
    }
}
