/*
 * Plays a Crtler automatically on a 0.5-second interval. Each tick first tries to buy the
 * recommended level. Only when that fails for lack of a free slot or of the first currency does it
 * merge: it finds the first pair of items with the same level below maxLv and drops the later slot
 * onto the earlier one.
 */
using MegreMode.Models;
using UnityEngine;

namespace MegreMode.Crtlers
{
  public class Auto
  {
    Crtler crtler;
    int timer = 0;
    public Auto Init(Crtler crtler){
      this.crtler=crtler;
      return this;
    }
    public void Start(){
      timer = Timer.SetInterval(OnInterval,0.5f);
    }
    public void Stop(){
      // A timer id of -1 means the interval is not running, so repeated Stop calls do nothing.
      if(timer==-1)return;
      Timer.ClearInterval(timer);
      timer=-1;
    }
    void OnInterval(){
      var rsl = crtler.TryBuyRecommend();
      if(rsl.rsl!=Crtler.BuyResult.NoPos&&rsl.rsl!=Crtler.BuyResult.NoCurr1){
        return;
      }
      TryMegre();
    }
    void TryMegre(){
      for (int i = 0; i < crtler.items.Length; i++)
      {
        Item item=crtler.items[i];
        if(item==null || item.data.lv >= crtler.model.maxLv)continue;
        for (int j = i+1; j < crtler.items.Length; j++)
        {
          Item other = crtler.items[j];
          if(other==null)continue;
          if(other.data.lv>=crtler.model.maxLv)continue;
          if(other.data.lv != item.data.lv)continue;
          crtler.Drop(j,i);
          // Returning after one merge limits each tick to a single change on the board.
          return;
        } 
      }
    }
  }   
}
