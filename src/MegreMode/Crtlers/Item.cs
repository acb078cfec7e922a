/*
 * A board item that, once StartWork runs, pays config.profit to its onProfit listeners every
 * Item.interval seconds through Timer. StartWork clears any previous interval id first, so a
 * restart replaces the old timer; Dispose clears it and marks the timer as -1.
 */
using System;
using MegreMode.Models;
using CurrencyNs;

namespace MegreMode.Crtlers
{
  public class Item
  {
    public event Action<Currency> onProfit;
    public static float interval = Const.PROFIT_INTERVAL;
    int timer = 0;
    public Lv data;
    public MegreMode.Models.Config config;
    public void StartWork(){
      if(timer!=-1)Timer.ClearInterval(timer);
      timer=Timer.SetInterval(OnProfit,interval);
    }
    public void Dispose(){
      if(timer==-1)return;
      Timer.ClearInterval(timer);
      timer=-1;
    }
    void OnProfit(){
      onProfit?.Invoke(config.profit);
    }


  }
}
