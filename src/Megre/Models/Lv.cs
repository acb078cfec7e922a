/*
 * One purchasable level: its number, its config row, and an observable sale state and price that
 * the shop row listens to.
 */
using UnityEngine;
using CurrencyNs;
namespace MegreMode.Models
{
    /// <summary>
    /// 等级
    /// </summary>
    [System.Serializable]
    public class Lv
    {
        public int lv;
        public Config config;
        public enum State { Lock, NotForSale, Ad, Curr1, Curr2 }
        public Observable<State> state = new Observable<State>();
        public Observable<Currency> price = new Observable<Currency>();
    }
}
