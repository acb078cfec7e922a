/*
 * Recommends a level inside a window below the unlocked level by weighting prices. Each level from
 * minLv to maxLv gets price * 2^(lvDiff - (lv - minLv)), so every step down doubles the weight,
 * and the lowest weighted value wins. The window's top is the unlocked level minus 5 (at least
 * protected level 2), and it spans Const.PREFROMENCE_LV_RANGE levels, stopping at 1. An unlock
 * change recomputes everything; a purchase updates only that level's value.
 */
using System;
using MegreMode.Models;
using CurrencyNs;

namespace MegreMode.Crtlers
{
  // max方法，拥有等级范围性
  // 最新一级设置低，其他等级皆无影响   只会影响自己
  //最新一级设置高，其他等级皆需要更新    影响全局
  public class Price_Prefromence:Price
  {
    private int maxLv;
    private int minLv;
    private int lvDiff;
    private Currency minRecommendValue;
    private Currency[] rValues;

    //全局更新
    void UpdateComplete()
    {
      //更新边界
      UpdateLvLimit(model.unlockLv.Value);
      //更新等级评估数组
      UpdateAllRecommendValues();
      //更新推荐购买
      UpdateRecommonLv();
    }
    /// <summary>
    /// Example: unlockLv 9 gives maxLv 4, unlockLv 6 gives 1 raised to 2, and unlockLv 2 or lower
    /// uses the unlocked level itself. minLv is then clamped between 1 and maxLv.
    /// </summary>
    void UpdateLvLimit(int unlockLv){
      if(unlockLv<=protectedLv){
        maxLv=unlockLv;
      }else{
        maxLv=unlockLv-unlock2Buy;
        if(maxLv<protectedLv)maxLv=protectedLv;
      }
      minLv=maxLv-Const.PREFROMENCE_LV_RANGE;
      if(minLv<1)minLv=1;
      else
        if(minLv>maxLv)minLv=maxLv;
      lvDiff=maxLv-minLv;
    }
    void UpdateAllRecommendValues()
    {
      for (int i = minLv; i <= maxLv; i++)
      {
        UpdateRecommendValue(model.lvs[i]);
      }
    }
    Currency UpdateRecommendValue(Lv data){
      // With minLv 2, maxLv 4 and lvDiff 2, a level-3 price of 100 is weighted 100 * 2^(2-1) =
      // 200.
      return rValues[data.lv]=data.price.Value*Math.Pow(2,lvDiff-(data.lv-minLv));
    }
    void UpdateRecommonLv()
    {
      Currency minv=Currency.MaxValue;
      int lv=1;
      for (int i = minLv; i <= maxLv; i++)
      {
        var v=rValues[i];
        // Strict < keeps the lower level on ties, and level 1 is used if nothing falls below
        // MaxValue.
        if(v<minv){
          minv=v;
          lv=i;
        }
      }
      minRecommendValue = minv;
      recommendLv.Value=lv;
      recommendLvPrice.Value = model.lvs[lv].price.Value;
    }

    public override Price Init(MegreMode.Models.Model model){
      // minLv starts above every level, so the SetPrice1 calls made during base.Init return before
      // rValues exists. UpdateComplete then sets up the real window.
      minLv=model.maxLv+1;
      base.Init(model);
      rValues=new Currency[model.lvs.Length];
      UpdateComplete();
      return this;
    }

    protected override void On_unlockLv_VC(int nv, int ov)
    {
      base.On_unlockLv_VC(nv, ov);
      UpdateComplete();
    }

    protected override void SetPrice1(Lv data, int buyCount)
    {
      base.SetPrice1(data, buyCount);
      // Levels below the window do not affect the recommendation.
      if(data.lv<minLv)return;//解锁界面更新锁
      // 更新评估值
      
      bool isEqu = data.lv==recommendLv.Value;
      UpdateRecommendValue(data);

      //之前的推荐等级，现在不能保证原推荐等级最小
      if(!isEqu)return;
      UpdateRecommonLv();
    }
  }
}
