/*
 * Controls the merge board, a fixed-size array of items, each of which pays its configured profit
 * into the first currency on a timer. Init must run first: it wires the Auto, Unlock and
 * preference-based Price helpers to the model and sizes the array to model.capacity. Buying, free
 * grants, merging, deletion and level changes all go through CreateItem, SetItem and DisposeItem.
 * As items enter or leave, these adjust model.totleProfit by each item's configured profit and
 * attach or detach the OnProfit handler. The board is stored as a comma-separated list of levels,
 * where 0 marks an empty slot.
 */
using UnityEngine;
using MegreMode.Models;
using System;
using CurrencyNs;

namespace MegreMode.Crtlers
{
  public class Crtler
  {
    //controller
    public Unlock unlock;//解锁管理
    public Price price;//价格计算
    public Auto auto;
    // Data
    public MegreMode.Models.Model model;
    public ObservableArray<Item> items;
    public void Init(MegreMode.Models.Model model){
      this.model=model;
      auto = new Auto().Init(this);
      unlock = new Unlock().Init(model);
      price = new Price_Prefromence().Init(model);
      items = new ObservableArray<Item>(model.capacity);
    }

    public void StringToItems(string s){
      Currency profit = 0;
      var parts = s.Split(',');
      // The loop stops before the last part because ItemsToString ends every entry with a comma,
      // which leaves an empty final part. For example, "3,0,5," splits into four parts and fills
      // slots 0 and 2.
      for (int i = 0; i < parts.Length-1; i++)
      {
        int val;
        // Skips empty slots written as "0" and any non-numeric part. Items are created without
        // starting their timers, so Start or Start(interval) has to run afterwards.
        if(parts[i]=="0"||!int.TryParse(parts[i], out val))continue;
        items[i]=CreateItem(val ,false);
        profit+=items[i].data.config.profit;
      }
      // Replaces the running total with the sum of the loaded items' profits.
      model.totleProfit.Value=profit;
    }
    public string ItemsToString(){
      var s = "";
      for (int i = 0; i < items.Length; i++)
      {
        if(items[i]==null){s+="0,";continue;}
        // Only the level is stored, so each slot is saved and restored as its level number.
        s+= items[i].data.lv+",";
      }
      return s;
    }

    public event Action<BuyResultInfo> onBuyRsl;
    public event Action<Action> onAdBuy;


    ///<summary>直接购买某等级</summary>
    public void Buy(Lv data){
      var rsl = TryBuy(data);
      onBuyRsl?.Invoke(rsl);
    }

    /// <summary>购买推荐等级</summary>
    public void BuyRecommend(){
      var rsl = TryBuyRecommend();

      onBuyRsl?.Invoke(rsl);
    }

    /// <summary>
    /// Returns Error while no level is recommended; Price starts recommendLv at -1.
    /// </summary>
    public BuyResultInfo TryBuyRecommend()
    {
      int recommendLv = price.recommendLv.Value;
      if(recommendLv<1){
        return new BuyResultInfo(BuyResult.Error);
      }
      Lv data = model.lvs[recommendLv];
      return TryBuy(data);
    }

    public BuyResultInfo TryBuy(Lv data){
      int posIndex = GetEmptyPos();
      if(posIndex == -1){
        return new BuyResultInfo(BuyResult.NoPos){lv=data,pos=-1};
      }

      var rsl = new BuyResultInfo(BuyResult.Error){lv=data,pos=posIndex};

      // A NotForSale level, or any state not listed here, falls through, so the result stays Error
      // and nothing is spent.
      switch (data.state.Value)
      {
        case Lv.State.Ad:
          // An Ad purchase only hands a callback to the listener. SetItem fills posIndex when that
          // callback runs, replacing whatever the slot holds then, so the result is reported as
          // Async.
          onAdBuy?.Invoke(()=>{SetItem(data.lv,posIndex);});
          rsl.rsl=BuyResult.Async;
          break;
        case Lv.State.Curr1:
          // The first currency is checked against the level's current price. On success,
          // price.OnBuyFinish runs before the item is placed, so the buy count and the next price
          // advance.
          if( (model.currency1.Value<data.price.Value) ){
            rsl.rsl = BuyResult.NoCurr1;
          }else{
            model.currency1.Value-=data.price.Value;
            price.OnBuyFinish(data);
            SetItem(data.lv,posIndex);
            rsl.rsl = BuyResult.SuccessCurr1;
          }
          break;
        case Lv.State.Curr2:
          // The second currency is checked against the config's fixed unitPriceLv2, not
          // data.price.
          if(model.currency2.Value>=data.config.unitPriceLv2){
            model.currency2.Value-=data.config.unitPriceLv2;
            SetItem(data.lv,posIndex);
            rsl.rsl = BuyResult.SuccessCurr2;
          }else rsl.rsl = BuyResult.NoCurr2;
          break;
      }
      return rsl;
    }
    /// <summary>
    /// speed倍
    /// </summary>
    /// <param name="speed"></param>
    public void SetSpeed(float speed){
      // speed multiplies the interval directly, so 2 doubles the time between payouts.
      // Item.interval is shared by all items, so every item is restarted to apply a change, and
      // passing the same multiplier again does nothing.
      if(Item.interval==Const.PROFIT_INTERVAL*speed)return;
      Item.interval=Const.PROFIT_INTERVAL*speed;
      StopAllItem();
      StartAllItem();
    }
    void StopAllItem(){
      for (int i = 0; i < items.Length; i++)
      {
        items[i]?.Dispose();
      }
    }
    void StartAllItem(){
      for (int i = 0; i < items.Length; i++)
      {
        items[i]?.StartWork();
      }
    }
    public void Start(){
      StartAllItem();
    }

    public void Stop(){
      StopAllItem();
    }
    public void Start(float interval){
      StartAllItem(interval);
    }

    /// <summary>
    /// Starts are staggered by interval*i seconds per slot index, so item payouts are spread out
    /// instead of firing together.
    /// </summary>
    void StartAllItem(float interval){
      for (int i = 0; i < items.Length; i++)
      {
        if(items[i]!=null)
          Timer.SetTimeOut(items[i].StartWork,interval*i);
      }
    }

    public event Action<int> onPosMegre;

    public void Drop(int posFrom,int posTo){
      bool success=true; // 是否合成
      var item = items[posFrom];
      var titem = items[posTo];
      // The two items are swapped instead of merged when the target is empty, the levels differ,
      // or the target is already at maxLv.
      if(titem==null)success=false;
      else {
        if(item.data.lv != titem.data.lv)success = false;
        if(titem.data.lv==model.maxLv)success=false;//超出最高限制
      }
      
      if(!success){//不合成
        items[posFrom] = titem;
        items[posTo] = item;
        return;
      }
      //合成
      DisposeItem(item);
      DisposeItem(titem);
      
      var newItem=CreateItem(titem.data.lv+1);
      items[posFrom] = null;
      items[posTo] = newItem;
      // Net profit change is the new level's profit minus the two removed items, which share
      // titem's level. For example, profits 10 and 25 give +25-20 = +5.
      model.totleProfit.Value+=newItem.config.profit-titem.config.profit*2;
      onPosMegre?.Invoke(posTo);

      // A merge that reaches a level above the unlocked one unlocks the next level through Unlock.
      if(newItem.data.lv> model.unlockLv.Value){
       unlock.UnlockNewLv(); 
      }
    }

    public void Delete(int pos){
      var item=items[pos];
      if(item==null)return;//空位
      model.totleProfit.Value-=item.config.profit;
      DisposeItem(item);
      items[pos]=null;
    }

    public void ChangeLv(int pos,int lv){
      var item=items[pos];
      if(item==null)return;//空位
      var ritem=CreateItem(lv);
      model.totleProfit.Value+=ritem.config.profit-item.config.profit;
      DisposeItem(item);
      items[pos]=ritem;
    }

    /// <summary>
    /// Places an item with no payment and no sale-state check, and returns NoPos when the board is
    /// full.
    /// </summary>
    public BuyResultInfo Free(int lv){
      int posIndex = GetEmptyPos();
      var data = model.lvs[lv];
      if(posIndex == -1){
        return new BuyResultInfo(BuyResult.NoPos){lv=data,pos=-1};
      }
      SetItem(data.lv,posIndex);
      return new BuyResultInfo(BuyResult.Free){lv=data,pos=posIndex};
    }

    /// <summary>
    /// 获取购买结果
    /// </summary>
    public enum BuyResult{
      SuccessCurr1,
      SuccessCurr2,
      NoPos,
      NoCurr1,
      NoCurr2,
      Error,
      Async,//异步
      Free,//免费
    }
    /// <summary>
    /// 购买信息
    /// </summary>
    public class BuyResultInfo{
      public BuyResult rsl;
      public int pos;
      public Lv lv;

      public BuyResultInfo(BuyResult rsl)
      {
        this.rsl = rsl;
      }

      public BuyResultInfo(){}
    }
    // ─── Privates ──────────────────────────────────────────────────────────────────────────

    int GetEmptyPos()
    {
      // Scans in slot order, so purchases fill the lowest free index first.
      for (int i = 0; i < model.capacity; i++)
      {
        if(items[i]==null)return i;
      }
      return -1;//没位置了
    }
    //Private
    private Item SetItem(int lv, int pos)
    {
      Item item=CreateItem(lv);
      model.totleProfit.Value+=item.config.profit;
      items[pos]=item;
      return item;
    }

    /// <summary>
    /// With isStart false the item's timer waits for StartWork; loading uses this.
    /// </summary>
    Item CreateItem(int lv , bool isStart=true)
    {
      var item=new Item();
      item.data=model.lvs[lv];
      item.config=model.configs[lv];
      item.onProfit+=OnProfit;
      if(isStart)item.StartWork();
      return item;
    }

    void DisposeItem(Item item)
    {
      item.onProfit-=OnProfit;
      item.Dispose();
    }

    void OnProfit(Currency profit)
    {
      // Every item's payout is added to the first currency.
      model.currency1.Value+=profit;
    }
  }
}
