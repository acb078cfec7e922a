using System;

/// <summary>
/// 平台内购
/// </summary>
public interface IIAPCtrler
{
    void BuyProduct(string id, Action<IAPResult> onResult);
}
