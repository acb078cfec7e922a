/*
 * A MoneyBar with an extra profit text. Both On_profitTxt_VC overloads write the value followed by
 * "/s", and Init only runs the base setup.
 */
using UnityEngine;
using UnityEngine.UI;
using CurrencyNs;

public class MoneyBarMegre : MoneyBar
{
   public Text profitTxt;

    public override void Init()
    {
        base.Init();
    }

    public void On_profitTxt_VC(object nv, object ov) {
        profitTxt.text = nv + "/s";
    }

    public void On_profitTxt_VC(Currency nv, Currency ov) {
        profitTxt.text = nv + "/s";
    }
}
