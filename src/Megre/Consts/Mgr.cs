/*
 * Owns the merge mode's single model and controller and moves saved state in and out of them.
 * LoadAndInit fills the model from an LS record, hands that model to the controller and only then
 * rebuilds board items from their string form. Save reads the same fields back into a fresh LS,
 * with items and buy counts turned into strings.
 */
using UnityEngine;
using MegreMode.Crtlers;
using MegreMode.Models;
using CurrencyNs;
namespace MegreMode
{
    public class Mgr
    {
        public static Mgr Instance;
        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards; Instance
        /// stays null until this runs, and the views read Mgr.Instance directly.
        /// </summary>
        public static Mgr CreateInstance()
        {
            if (Instance == null)
            {
                Instance = new Mgr();
                return Instance;
            }
            return Instance;
        }
        internal Crtler ctrler = new Crtler();
        internal MegreMode.Models.Model model = new MegreMode.Models.Model();
        Mgr()
        {

        }
        public void LoadAndInit(LS ls)
        {
            model.Init(Const.MEGRE_POS_COUNT,ls);
            ctrler.Init(model);
            ctrler.StringToItems(ls.itemsLS);
        }
        public LS Save(){
            var ls = new LS(); 
            ls.unlockLv = model.unlockLv.Value;
            ls.currency1 = model.currency1.Value;
            ls.currency2 = model.currency2.Value;
            ls.itemsLS = ctrler.ItemsToString();
            ls.buyCountsLS = model.BuyCountsToString();
            return ls;
        }
    }
    public class LS
    {
        public int unlockLv;
        public Currency currency1;
        public Currency currency2;
        public string itemsLS;
        public string buyCountsLS;
    }
}
