/*
 * Shop row for one level. It binds to that level's Lv model, shows the level number and sprite,
 * and redraws its buttons and price when the model's state or price changes. The buy and ad
 * buttons both report the tap to Buy.Main, which passes the row's model on to the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using MegreMode.Models;
using CurrencyNs;
using UnityEngine.Events;
namespace MegreMode.Views.Buy
{
    public class Item : MonoBehaviour
    {
        public Image mainImg;
        public Text lvTxt;
        public Text nameTxt;
        public Text priceTxt;
        public Image curr1Icon;
        public Image curr2Icon;
        public UIButton buyBtn;
        public UIButton adBtn;
        public UIButton lockBtn;
        public MegreMode.Models.Lv model;
        public void Init(Lv model)
        {
            this.model = model;
            lvTxt.text = "lv." + model.lv;
            mainImg.sprite = Resource.sps[model.lv];
            Listen(model, true);
            buyBtn.AddClick(On_buyBtn_Tap, 2);
            adBtn.AddClick(On_buyBtn_Tap);
        }
        void Listen(Lv model, bool isOn)
        {
            model.state.ListenAndInit(isOn, On_state_VC);
            model.price.ListenAndInit(isOn, On_price_VC);
        }
        /// <summary>
        /// Lock and NotForSale share the lock button, and Ad shows only the ad button. Curr1 and
        /// Curr2 show the buy button with the matching currency icon; the icons are left untouched
        /// in the other states. Only Lock blacks out the sprite.
        /// </summary>
        void On_state_VC(Lv.State nv, Lv.State ov)
        {
            mainImg.color = nv == Lv.State.Lock ? Color.black : Color.white;//改变颜色
            lockBtn.gameObject.SetActive(nv == Lv.State.Lock || nv == Lv.State.NotForSale);
            adBtn.gameObject.SetActive(nv == Lv.State.Ad);
            var isCurr1Or2 = nv == Lv.State.Curr1 || nv == Lv.State.Curr2;
            buyBtn.gameObject.SetActive(isCurr1Or2);
            if (isCurr1Or2)
            {
                curr1Icon.gameObject.SetActive(nv == Lv.State.Curr1);
                curr2Icon.gameObject.SetActive(nv == Lv.State.Curr2);
            }
        }
        void On_price_VC(Currency nv, Currency ov)
        {
            priceTxt.text = "" + nv;
        }
        void On_buyBtn_Tap()
        {
            Main.Instance.OnItemBuyTap(this);
        }

    }
}
