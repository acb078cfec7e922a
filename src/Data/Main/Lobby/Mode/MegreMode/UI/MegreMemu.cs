/*
 * The merge-mode menu. It binds the recommended level and its price to text and an icon, and it
 * wires the buy and shop buttons. It also runs the auto and speed buttons on the lsBuff data.
 * Tapping auto or speed shows a reward video with that button's StartCD as the callback. Each
 * LSCDBtn then calls StartAuto or StartSpeed when its buff starts, and StopAuto or StopSpeed when
 * it stops. Show and Hide pass through to both buttons, so the controller's auto and speed effects
 * follow the menu's visibility. Init must run first, since it sets the controller every handler
 * uses.
 */
using CurrencyNs;
using MegreMode;
using MegreMode.Crtlers;
using MegreMode.Views;
using UnityEngine;
using UnityEngine.UI;

public class MegreMemu : MonoBehaviour
{
    public Text recommendLvTxt;
    public Text recommendLvPriceTxt;
    public Image iconImg;

    /// <summary>
    /// 自动
    /// </summary>
    public LSCDBtn autoBtn;
    /// <summary>
    /// 加速
    /// </summary>
    public LSCDBtn speedBtn;

    public UIButton buyBtn;
    public UIButton shopBtn;

    Crtler ctrler;

    public void Init() {

        ctrler = Mgr.Instance.ctrler;

        ctrler.price.recommendLvPrice.OnAndInit(On_recommendLvPrice_VC);
        ctrler.price.recommendLv.OnAndInit(On_recommendLv_VC);

        autoBtn.Init(SingletonMono<Game>.Instance.data.lsBuff.megreAuto, On_autoBtn_Tap);
        speedBtn.Init(SingletonMono<Game>.Instance.data.lsBuff.megreSpeed, On_speedBtn_Tap);
        autoBtn.SetCallBack(StartAuto, StopAuto);
        speedBtn.SetCallBack(StartSpeed, StopSpeed);
        buyBtn.AddClick(On_buyBtn_Tap, 2);
        shopBtn.AddClick(On_shopBtn_Tap);

    }

    public void Show() {
        autoBtn.Show();
        speedBtn.Show();
    }

    public void Hide() {
        autoBtn.Hide();
        speedBtn.Hide();
    }

    private void On_autoBtn_Tap() {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.MegreAuto, autoBtn.StartCD,
            "完整观看视频后才能开启自动合成", "完整观看视频后才能开启自动合成");
    }

    private void StartAuto() {
        ctrler.auto.Start();
    }

    private void StopAuto() {
        ctrler.auto.Stop();
    }

    private void On_speedBtn_Tap() {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.MegreSpeed, speedBtn.StartCD,
            "完整观看视频后才能开启加速", "完整观看视频后才能开启加速");
    }

    private void StartSpeed()
    {
        // The speed buff sets the controller speed to 0.5; StopSpeed restores 1.
        ctrler.SetSpeed(0.5f);
    }

    private void StopSpeed() {
        ctrler.SetSpeed(1);
    }

    private void On_buyBtn_Tap() {
        ctrler.BuyRecommend();
    }

    private void On_shopBtn_Tap() {

        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MegreShopPanel);
    }

    private void On_recommendLvPrice_VC(Currency nv, Currency ov) {
        recommendLvPriceTxt.text = nv + "";
    }

    private void On_recommendLv_VC(int nv, int ov) {
        recommendLvTxt.text = "Lv." + nv;
        // Resource.sps is indexed directly by the recommended level, so it needs an entry for
        // every level reached.
        iconImg.sprite = Resource.sps[nv];
    }
}
