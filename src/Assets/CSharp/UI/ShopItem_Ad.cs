/*
 * Shop entry that grants a fixed amount of the chosen currency after a fully watched reward video;
 * Init shows the amount as its label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItem_Ad : ShopItemBase
{
    public CurrencyModel.Type type;
    public CurrencyNs.Currency value = 800;
    public override void Init()
    {
        base.Init();
        infoTxt.text = "x" + value;
    }
    protected override void OnBtnTap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.EndCoinX3, OnAdSuccess, "完整观看视频后才能领取金币", "完整观看视频后才能领取金币");
    }
    void OnAdSuccess()
    {
        // Runs only from the ad success callback and adds value to the stored balance of that
        // currency type.
        SingletonMono<Game>.Instance.data.currency.GetLSBB(type).Value += value;
        SingletonMono<Game>.Instance.ui.ShowToase("领取" + CurrencyModel.GetName(type) + " +" + value, 1);
    }
}
