/*
 * Shows gold and diamond amounts as rolling-number text, and both buttons open the shop. Init
 * builds the rollers and then listens to both currency values, and OnDestroy removes the
 * listeners. Listen is virtual so subclasses can bind more values.
 */
using CurrencyNs;
using UnityEngine;
using UnityEngine.UI;

public class MoneyBar : MonoBehaviour
{
    public Text coinTxt;
    public Text diamTxt;
    public UIButton coinBtn;
    public UIButton diamBtn;

    protected CurrencyNs.Rollnum coinRn;
    protected CurrencyNs.Rollnum diamRn;

    public virtual void Init() {
        coinBtn.AddClick(OpenShop);
        diamBtn.AddClick(OpenShop);
        coinRn = new CurrencyNs.Rollnum(coinTxt);
        diamRn = new CurrencyNs.Rollnum(diamTxt);

        Listen(true);
    }

    protected void OnDestroy()
    {
        Listen(false);
    }

    protected virtual void Listen(bool isOn)
    {
        SingletonMono<Game>.Instance.data.currency.gold.ListenAndInit(isOn, On_gold_VC);
        SingletonMono<Game>.Instance.data.currency.diam.ListenAndInit(isOn, On_diam_VC);
    }

    protected void On_gold_VC(object nv, object ov) {
        // The handler receives the new value first, but Roll takes the old value then the new, so
        // the text rolls from old to new.
        coinRn.Roll((Currency)ov, (Currency)nv, 1f, 0.024f);
    }

    protected void On_diam_VC(object nv, object ov) {
        diamRn.Roll((Currency)ov, (Currency)nv, 1f, 0.024f);
    }

    protected void OpenShop() {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.ShopPanel);
    }
}
