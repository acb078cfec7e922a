/*
 * Recommends the cheapest first-currency level. Each repricing compares the new price with the
 * current recommendation, and a lower price takes over at once. When the recommended level itself
 * is repriced without staying lowest, a full scan finds the new minimum; it skips zero entries,
 * which are levels that SetPrice1 has not priced.
 */
using MegreMode.Models;
using CurrencyNs;

namespace MegreMode.Crtlers
{
  public class Price_Min:Price
  {
    void FindAndSetMinPrice(out Currency minPrice,out int minPriceLv){
      minPrice=Currency.MaxValue;
      minPriceLv=0;
      for (int i = 1; i < prices.Length; i++)
      {
        var p=prices[i];
        if(p==0)continue;
        if(p>=minPrice)continue;
        minPrice=p;
        minPriceLv=i;
      }
    }

    protected override void SetPrice1(Lv data, int buyCount)
    {
      base.SetPrice1(data, buyCount);
      var price=data.price.Value;
      if(price<recommendLvPrice.Value){
        recommendLv.Value=data.lv;
        recommendLvPrice.Value=price;
      }else
        if(recommendLv.Value==data.lv){
          Currency minPrice;
          int minPriceLv;
          FindAndSetMinPrice(out minPrice,out minPriceLv);
          recommendLv.Value=minPriceLv;
          recommendLvPrice.Value=minPrice;
        }
    }
  }
}
