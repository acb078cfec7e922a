/*
 * One board slot. It shows the controller item placed at its position, forwards drag events to
 * Megre.Main, and plays a floating "+profit" text with a shake whenever that item reports profit.
 * pos is the slot index set once in Init, and ctrler is null for an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CurrencyNs;
using MegreMode.Crtlers;
namespace MegreMode.Views.Megre
{
    public class Item : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        static Color harfAlpha = new Color(1, 1, 1, 0.5f);
        public int pos;
        public Image mainImg;
        public Text lvTxt;
        public Text profitTxt;
        public Transform profitRoot;
        public MegreMode.Crtlers.Item ctrler;
        public bool isDraging;
        Tween tw; 
        public void Init(int pos)
        {
            this.pos = pos;
            mainImg.sprite = null;
            mainImg.gameObject.SetActive(false);
            profitRoot.gameObject.SetActive(false);
            lvTxt.transform.parent.gameObject.SetActive(false);
        }
        /// <summary>
        /// Moves the onProfit subscription from the old controller item to the new one before
        /// replacing the field, so an item that leaves this slot no longer animates it.
        /// </summary>
        public void Set(MegreMode.Crtlers.Item newItem)
        {
            On_ctrler_VC(newItem, ctrler);
            ctrler = newItem;
            if (newItem == null)
            {
                mainImg.gameObject.SetActive(false);
                lvTxt.transform.parent.gameObject.SetActive(false);
                return;
            }
            mainImg.gameObject.SetActive(true);
            Tools.SetSprite(mainImg, Resource.sps[newItem.data.lv]);
            lvTxt.text = newItem.data.lv + "";
            lvTxt.transform.parent.gameObject.SetActive(true);
        }
        public void OnBeginDrag(PointerEventData eventData)
        {
            // A drag that begins on an empty slot never sets isDraging, so its later drag and end
            // events are ignored.
            if (ctrler == null) return;
            isDraging = true;
            Main.Instance.OnItemBeginDrag(this, eventData);
            if (mainImg.sprite != null) mainImg.color = harfAlpha;
        }
        public void OnDrag(PointerEventData eventData)
        {
            
            if (isDraging == false) return;
            Main.Instance.OnItemDrag(this, eventData);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (isDraging == false) return;
            isDraging = false;
            Main.Instance.OnItemEndDrag(this, eventData);
            if (mainImg.sprite != null) mainImg.color = Color.white;

        }

        void On_ctrler_VC(MegreMode.Crtlers.Item nv, MegreMode.Crtlers.Item ov)
        {
            if (ov != null) ov.onProfit -= OnProfit;
            if (nv != null) nv.onProfit += OnProfit;
        }
        void OnProfit(Currency profit)
        {
            profitTxt.text = "+" + profit;
            // Killing the running float tween and resetting the position lets a new profit restart
            // the text at the slot. The 1-second move up 100 units then hides it.
            tw?.Kill();
            profitRoot.gameObject.SetActive(true);
            profitRoot.localPosition = Vector3.zero;
            mainImg.transform.DOShakeScale(0.6f,0.6f,10,90f,true);
            tw = profitRoot.DOLocalMoveY(100f, 1f).OnComplete(OnTxtMoveEnd);
        }

        void OnTxtMoveEnd()
        {
            profitRoot.gameObject.SetActive(false);
        }
    }
}
