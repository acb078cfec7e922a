/*
 * Shop entry that sells a timed stage buff. It binds a cooldown button to the stored timer for
 * that buff, charges the price through ShopPanel.ActionByGold in the chosen currency, and on
 * success starts the buff and shows its unlock panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItem_Buff : ShopItemBase
{
    public Text priceTxt;
    public CurrencyNs.Currency price;
    public CurrencyModel.Type currencyType;
    public StageItemType buffType;
    public CDBuffBtn cdBtn;
    public override void Init()
    {
        priceTxt.text = "x" + price;
        LSTimer lst = null;
        switch (buffType)
        {
            case StageItemType.Speed:lst = SingletonMono<Game>.Instance.data.lsBuff.itemSpeed;break;
            case StageItemType.SuperHit:lst = SingletonMono<Game>.Instance.data.lsBuff.itemSuperHit;break;
            case StageItemType.Shield:lst = SingletonMono<Game>.Instance.data.lsBuff.itemShield;break;
        }
        // A buff type outside the three listed leaves cdBtn uninitialized and the label
        // unprefixed, so OnShow and OnHide expect one of those types.
        if (lst == null) return;
        infoTxt.text = Config.Game.lsBuffCd + infoTxt.text;
        cdBtn.Init(lst, OnBtnTap);
    }
    void OnAdSuccess()
    {
        cdBtn.SetBuff();
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.UnlockItemPanel, UnlockPanel.VO.C4_CDBuff(buffType + ""));
    }

    public override void OnShow()
    {
        cdBtn.UpdateBtnState();
    }
    public override void OnHide()
    {
        cdBtn.Dispose();
    }

    protected override void OnBtnTap()
    {
        ShopPanel.ActionByGold(price, OnAdSuccess, currencyType);
    }
}
