/*
 * Simulates in-app purchases with a two-button choice panel. The confirm button reports the shared
 * success result, and the other button reports the shared failure with reason NotCpl. The product
 * id and the product table are stored or passed but never read, and CheckProduct never calls its
 * callback.
 */
using System;
using System.Collections.Generic;

internal class FakeIAPCtrler : IIAPCtrler
{
    private UIMgr ui;
    private Dictionary<string, IAPInfo> iapInfos;
    /// <summary>
    /// Every callback gets these same instances, so a change one caller makes is seen by later
    /// callers.
    /// </summary>
    private IAPResult success = new IAPResult
    {
        isSuccess = true,
        failReason = IAPFailReason.None
    };
    private IAPResult fail = new IAPResult
    {
        isSuccess = false,
        failReason = IAPFailReason.NotCpl
    };


    public FakeIAPCtrler(Dictionary<string, IAPInfo> iapInfos, UIMgr ui)
    {
        this.iapInfos = iapInfos;
        this.ui = ui;
    }


    public void BuyProduct(string id, Action<IAPResult> onResult)
    {
        ui.ShowChoose("购物时间", "是否购买", () =>
        {
            onResult?.Invoke(success);
        }, "完整观看", "提前关闭", () =>
        {
            onResult?.Invoke(fail);
        });
    }


    public void CheckProduct(string id, Action<IAPResult> onResult)
    {
        
    }
}
