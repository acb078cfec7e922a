/*
 * Point markers on a map card. The base class colors bg by comparing a current value with
 * vo.unlockValue. The virtual OnInit and OnShow let subclasses add to this. MapPointItem_Unlock
 * loads its icon from unlockType and unlockName. It sets PassImg from data.isUnlock on init and
 * from the value threshold on show.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPointItem : MonoBehaviour
{
    protected static Color lockColor = Util.Color.Parse(0x5BA9F2);
    protected static Color unlockColor = Util.Color.Parse(0xFFC039);

    public Image bg;
    public MapPanelVO.PointVo vo;
    public virtual void OnInit()
    {
    }
    public virtual void OnShow(int curValue)
    {
        SetBgColor(curValue);
    }

    protected void SetBgColor(int curValue)
    {
        // The threshold is inclusive. With unlockValue 30, a value of 30 uses unlockColor and 29
        // uses lockColor.
        bg.color = curValue >= vo.unlockValue ? unlockColor : lockColor;
    }
}
public class MapPointItem_Empty : MapPointItem
{
    public void SetInt(int i)
    {
    }
    public void SetIsPass()
    {
    }
}

public class MapPointItem_Unlock : MapPointItem
{
    public Image MainImg;
    public Image PassImg;
    public override void OnInit()
    {
        var data = vo.data;
        MainImg.sprite = Resources.Load<Sprite>($"Image/Map/Point/{data.unlockType}/{data.unlockName}");
        PassImg.gameObject.SetActive(data.isUnlock);
    }
    public override void OnShow(int curValue)
    {
        base.OnShow(curValue);
        // Re-evaluated on each show, overriding the isUnlock flag that OnInit used.
        PassImg.gameObject.SetActive(curValue >= vo.unlockValue);
    }
}
