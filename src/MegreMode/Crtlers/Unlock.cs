/*
 * Assigns sale states to levels as the unlock level rises. Init marks every level below the
 * current unlock level as bought with the first currency, then applies the unlock pattern from
 * that level. OnLvUnlock walks down from the given level: COUNT_IN_LV_WITH_NFS levels become
 * NotForSale, the next COUNT_IN_LV_WITH_AD become Ad, the next COUNT_IN_LV_WITH_CURR2 become
 * Curr2, and the one after them becomes Curr1. It stops as soon as the next level would be 2 or
 * lower; only a call with a level of 2 or lower sets that level, and always to Curr1.
 */
using UnityEngine;
using MegreMode.Models;

namespace MegreMode.Crtlers
{
  public class Unlock
  {
    MegreMode.Models.Model model;
    Lv[] lvs;
    const int protectedLv=2;
    Observable<int> toLv;

    const int postpone1=Const.COUNT_IN_LV_WITH_NFS;
    const int postpone2=Const.COUNT_IN_LV_WITH_AD;
    const int postpone3=Const.COUNT_IN_LV_WITH_CURR2;
    public Unlock Init(MegreMode.Models.Model model){
      this.model=model;
      lvs=model.lvs;
      toLv=model.unlockLv;
      var maxLv = toLv.Value;
      for (int i = 1; i < maxLv; i++)//所有货币购买
        lvs[i].state.Value=Lv.State.Curr1;
      OnLvUnlock(maxLv);
      return this;
    }

    //预解锁推迟
    private void OnLvUnlock(int lv)
    {
      if(lv<=protectedLv){
        lvs[lv].state.Value = Lv.State.Curr1;// 保证最低
        return;
      }
      // 广告不可买
      for (int i = 0; i < postpone1; i++)
      {
        lvs[lv].state.Value = Lv.State.NotForSale;
        if( (--lv)<=protectedLv)return;
      }
      // 广告优先
      for (int i = 0; i < postpone2; i++)
      {
        lvs[lv].state.Value = Lv.State.Ad;
        if( (--lv)<=protectedLv)return;
      }
      // 贝币优先
      for (int i = 0; i < postpone3; i++)
      {
        lvs[lv].state.Value = Lv.State.Curr2;
        if( (--lv)<=protectedLv)return;
      }
      lvs[lv].state.Value = Lv.State.Curr1;
    }
    
    /// <summary>  解锁新合成等级  </summary>
    public void UnlockNewLv()
    {
      // States are assigned before the observable increments, so unlockLv listeners such as Price
      // see the new states when they reprice.
      OnLvUnlock(toLv.Value+1);
      toLv.Value++;
    }
  }
}
