/*
 * Base for shop entries: Init wires the optional button to OnBtnTap, and subclasses override the
 * show, hide and tap hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItemBase : MonoBehaviour
{
    public Text infoTxt;
    public UIButton btn;
    public virtual void Init()
    {
        if(btn)btn.AddClick(OnBtnTap);
    }
    public virtual void OnShow()
    {

    }
    public virtual void OnHide()
    {

    }
    protected virtual void OnBtnTap()
    {

    }
}
