/*
 * Shop panel that forwards its init, show and hide to seven shop items, always in the same order.
 * It also holds two static helpers: one spends a currency before running an action, and one raises
 * the VIP level and announces it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopPanel : BannerPanel
{
    public UIButton closeBtn;
    public ShopItem_Post siPost;
    public ShopItem_Ad siAd;
    public ShopItem_Vip siVip;
    public ShopItem_Buff siBuff_Speed, siBuff_Shield, siBuff_SuperHit;
    public ShopItem_Daily siDaily;

    ShopItemBase[] items;

    protected override bool isHideByMask => false;

    protected override void OnInit()
    {
        closeBtn.AddClick(HideSelf);
        // The array sets the call order. All seven fields must be assigned, or the loops below
        // fail on the missing one.
        items = new ShopItemBase[]
        {
            siPost, siAd, siVip, siBuff_Speed,siBuff_Shield,siBuff_SuperHit, siDaily
        };
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init();
        }
    }
    protected override void OnShow(UISwitchEvent e)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].OnShow();
        }
    }
    protected override void OnHide(UISwitchEvent e)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].OnHide();
        }
    }
    protected override void OnDelete() { }


    public static void ActionByGold(CurrencyNs.Currency price, System.Action action, CurrencyModel.Type type = CurrencyModel.Type.Gold)
    {
        if (SingletonMono<Game>.Instance.data.currency.GetLSBB(type).Value >= price)
        {
            SingletonMono<Game>.Instance.data.currency.GetLSBB(type).Value -= price;
            action.Invoke();
        }
        else
        {
            SingletonMono<Game>.Instance.ui.ShowToase(CurrencyModel.GetName(type) + "不足", 1);
        }
    }

    public static void OnVipUp()
    {
        // The level is raised first, and the new level indexes the table. Going from level 2 to 3
        // reads vipPreHumanUp[3], so the table needs an entry for every reachable level.
        int vipLv = ++SingletonMono<Game>.Instance.data.vipLv.Value;
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.UnlockItemPanel, UnlockPanel.VO.C4_Vip(vipLv, Config.vipPreHumanUp[vipLv]));
    }
}
