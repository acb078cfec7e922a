/*
 * Abstract pricing for board levels. It keeps per-level buy counts shared with the model, the
 * current first-currency prices, and an observable recommended level and price that subclasses
 * fill in. Init subscribes to unlock-level changes and prices every level from 1 upward, and
 * Crtler calls OnBuyFinish after each purchase. First-currency prices grow geometrically with the
 * buy count, while second-currency prices stay at the config's fixed amount.
 */
using System;
using MegreMode.Models;
using CurrencyNs;

namespace MegreMode.Crtlers
{
  public abstract class Price
  {
    /// <summary>  购买量数组  </summary>
    public ObservableArray<int> buyCounts;
    /// <summary>  等级价格数组  </summary>
    public Currency[] prices;
    /// <summary>  推荐购买等级  </summary>
    public Observable<Currency> recommendLvPrice=new Observable<Currency>(Currency.MaxValue);
    public Observable<int> recommendLv=new Observable<int>(-1);

    protected MegreMode.Models.Model model;
    protected const int protectedLv=2;//受保护的等级
    protected const int unlock2Buy=5;//往下解锁购买等级，每往下一级解锁1个购买按钮

    public virtual Price Init(MegreMode.Models.Model model){
      this.model=model;
      model.unlockLv.On(On_unlockLv_VC);
      buyCounts = model.buyCounts;
      Lv[] lvs = model.lvs;
      prices = new Currency[lvs.Length];
      for (int i = 1; i < lvs.Length; i++)
      {
        UpdatePrice(lvs[i]);
      }
      return this;
    }
    protected virtual void On_unlockLv_VC(int nv,int ov){
      // Unlocking level nv reprices levels nv down to nv-5, never below 1, so levels whose sale
      // state may have just changed get a fresh price. For example, nv 9 reprices levels 9 through
      // 4.
      var minLv = Math.Max(nv-unlock2Buy,1);
      for (int i = nv; i >= minLv; i--)
      {
        UpdatePrice(model.lvs[i]);
      }
    }

    public virtual void UpdatePrice(Lv data){
      //货币1，广告看视频，买不了同样需要更新价格
      switch (data.state.Value)
      {
        case Lv.State.Curr1:
          SetPrice1(data,buyCounts[data.lv]);
          return;
        case Lv.State.Curr2:
          SetPrice2(data,0);
          return;
      }
    }
    
    public void OnBuyFinish(Lv data)
    {
      switch (data.state.Value)
      {
        case Lv.State.Curr1:
          // The count is incremented before pricing, so the new price already reflects this
          // purchase.
          SetPrice1(data, ++buyCounts[data.lv]);
          return;
        case Lv.State.Curr2:
          SetPrice2(data,0);
          return;
      }
    }

    protected virtual void SetPrice1(Lv data, int buyCount)
    {
      var config=data.config;
      // The price is unitPrice * unitPriceIncCoef^buyCount, multiplied in double and truncated to
      // a whole amount. For example, 100 with a coefficient of 1.5 after 2 buys gives 225.
      Currency price = config.unitPrice*Math.Pow(config.unitPriceIncCoef,buyCount);
      // The same value goes into the prices array and into the level's observable price.
      prices[data.lv]=data.price.Value = price;
    }

    protected virtual void SetPrice2(Lv data, int buyCount)
    {
      data.price.Value = data.config.unitPriceLv2;
    }

    
  }
}
