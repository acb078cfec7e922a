/*
 * Runtime state of the merge mode: config rows, one Lv per level, per-level buy counts, and
 * observable currencies, unlock level and total profit. Init must set configs before parsing buy
 * counts, because the parser sizes its array from configs.Length.
 */
using System;
using System.Collections.Generic;
using CurrencyNs;

namespace MegreMode.Models
{
  public class Model
  {
    // 配置数据
    public int maxLv;
    public int capacity;
    public Config[] configs; 
    public ObservableArray<int> buyCounts;
    public Lv[] lvs;

    // init,loadstate 
    public void Init(int capacity,LS ls){
      configs = Config.List;
      this.capacity = capacity;
      unlockLv.Value = ls.unlockLv;
      currency1.Value = ls.currency1;
      currency2.Value = ls.currency2;
      buyCounts = new ObservableArray<int>(StringToBuyCounts(ls.buyCountsLS));
      InitLvs(configs);
    }
    /// <summary>
    /// lvs[0] stays null and lvs[i] wraps level i, so maxLv equals the highest index.
    /// </summary>
    private void InitLvs(Config[] cfgs){
      maxLv = cfgs.Length-1;
      lvs =  new Lv[cfgs.Length];
      for (int i = 1; i < cfgs.Length; i++)
      {
        lvs[i] = new Lv{
          lv = i,
          config = cfgs[i],
        };
      }
    }
    /// <summary>
    /// Reads the list that BuyCountsToString writes, position by position. For example, "0,3,5,"
    /// gives arr[1]=3 and arr[2]=5. The empty trailing part fails TryParse, and missing or
    /// unparsable entries stay 0.
    /// </summary>
    public int[] StringToBuyCounts(string s){
      string[] parts=s.Split(',');
      int[] arr=new int[configs.Length];

      for (int i = 1; i < configs.Length; i++)
      {
        if(i>=parts.Length)break;
        int val;
        if(parts[i]=="0"||!int.TryParse(parts[i], out val))continue;
        arr[i] = val;
      }
      return arr;
    }
    public string BuyCountsToString(){
      var s = "";
      for (int i = 0; i < buyCounts.Length; i++)
      {
        s += buyCounts[i]+",";
      }
      return s;
    }

    public Observable<int> unlockLv= new Observable<int>();
    public Observable<Currency> currency1 = new Observable<Currency>();
    public Observable<Currency> currency2 = new Observable<Currency>();
    public Observable<Currency> totleProfit = new Observable<Currency>();
  }
}
