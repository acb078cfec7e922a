/*
 * A label variant showing name and human count. Set also tints the count background and the arrow
 * with the boat's color, while Show refreshes only the count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocateInItem_0 : MonoBehaviour
{
    public Image arrowIcon;
    public Image countBg;
    public Text countTxt;
    public Text nameTxt;
    protected int curCount;
    public virtual void Set(Boat boat)
    {
        nameTxt.text = boat.data.name;
        this.curCount = boat.humanCount;
        countBg.color = arrowIcon.color = boat.data.color;
        countTxt.text = $"{curCount}";
    }
    public virtual void Show(Boat boat)
    {
        var count = boat.humanCount;
        countTxt.text = $"{count}";
        this.curCount = count;
    }
}
