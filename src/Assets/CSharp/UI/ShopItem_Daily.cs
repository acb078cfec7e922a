/*
 * Daily free currency claim. The claim day is stored in timerDict under "dailyCoin", and the item
 * counts as claimed while that stored value is at least Timestamp.Day.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItem_Daily : ShopItemBase
{
    public CurrencyNs.Currency value;
    public CurrencyModel.Type type;
    public GameObject mask;
    bool hasReceived;

    public override void OnShow()
    {
        UpdateData();
        UpdateState();
    }
    void UpdateData()
    {
        hasReceived = SingletonMono<Game>.Instance.data.timerDict["dailyCoin"] >= Timestamp.Day;
    }
    void UpdateState()
    {
        mask.SetActive(hasReceived);
    }
    protected override void OnBtnTap()
    {
        if (hasReceived)
        {
            SingletonMono<Game>.Instance.ui.ShowToase("明天再领", 1);
            return;
        }
        // Storing today's value makes the check in UpdateData hold, and the mask stay up, until
        // Timestamp.Day moves on.
        SingletonMono<Game>.Instance.data.timerDict["dailyCoin"] = Timestamp.Day;
        SingletonMono<Game>.Instance.data.currency.GetLSBB(type).Value += value;
        SingletonMono<Game>.Instance.ui.ShowToase("领取" + CurrencyModel.GetName(type) + " +" + value, 1);
        hasReceived = true;
        UpdateState();
    }
}
