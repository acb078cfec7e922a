/*
 * A chest slot recycled in a pool. Taps go to ChestPanel.Instance when one exists. Show, Shake and
 * Open play named Animation clips, and Open first parents the given icon under content. OnRecycle
 * resets isOpened and destroys content's children.
 */
using UnityEngine;

public class ChestItem : MonoBehaviour, IRecycable
{
    public Animation anmn;
    public Transform content;
    public UIButton btn;
    public bool isOpened = false;
    void Awake()
    {
        btn.AddClick(On_btn_tap);
    }
    void On_btn_tap()
    {
        ChestPanel.Instance?.OnItemTap(this);

    }

    public void Show()
    {
        anmn.Play("ChestIdel");
    }
    public void Shake()
    {
        anmn.Play("ChestShake");
    }
    public void Open(GameObject icon)
    {
        Util.SetParent001(icon, content);
        anmn.Play("ChestOpen");
    }


    public void OnRecycle()
    {
        isOpened = false;
        Util.DestoryAllChild(content);
    }
}
