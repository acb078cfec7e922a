/*
 * Shop panel with a 25% black mask that closes it when clicked, as the hide button also does. Two
 * toggles switch between the buy view and another view object. buyView is initialised once and
 * then shown and hidden together with the panel.
 */
using UnityEngine;
using UnityEngine.UI;



using MegreMode;


public class MegreShopPanel : UIPanelBase
{

    public UIButton hideBtn;

    public Toggle buyTgl;
    public Toggle pvlTgl;

    public GameObject buyViewGo;
    public GameObject pvlViewGo;

    public MegreMode.Views.Buy.Main buyView;


    protected override bool useMask => true;
    protected override float maskAlpha => 0.25f;
    protected override Color maskColor => Color.black;
    protected override bool isHideByMask => true;

    protected override void OnInit()
    {
        buyView.Init(); 
        hideBtn.AddClick(HideSelf);
        buyTgl.onValueChanged.AddListener(On_buyTgl_VC);
        pvlTgl.onValueChanged.AddListener(On_pvlTgl_VC) ;
    }
    protected override void OnShow(UISwitchEvent e)
    {
        buyView.Show();
    }
    protected override void OnHide(UISwitchEvent e)
    {
        buyView.Hide();
    }

    protected override void OnDelete()
    {

    }

    /// <summary>
    /// Both handlers ignore isOn. Whichever toggle raised the last change event, turning on or off,
    /// decides which view is visible.
    /// </summary>
    void On_buyTgl_VC(bool isOn){
        buyViewGo.SetActive(true) ;
        pvlViewGo.SetActive(false) ;
    }
    void On_pvlTgl_VC(bool isOn){
        buyViewGo.SetActive(false) ;
        pvlViewGo.SetActive(true) ;
    }
}
