/*
 * Unlock panel for a new boat that grants diamonds. The reward button gives the amount from the VO
 * and the video gives double; both then close. VO.C4_Boat builds that payload, with resource paths
 * taken from the boat name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockBoatPanel : UnlockItemPanel
{
    public UIButton rewardBtn;
    CurrencyNs.Currency diam;
    protected override bool isShowBanner => false;
    protected override SE showingSe => SE.UnlockBoat;

    protected override void OnInit()
    {
        rewardBtn.AddClick(On_rewardBtn_Tap);
        base.OnInit();
    }

    protected override void OnShow(UISwitchEvent e)
    {
        // The show data must be this VO type, or vo is null here. diam is stored before
        // base.OnShow, so GetAdBouns already returns this show's amount.
        VO vo = e.data as VO;
        this.diam = vo.diam;
        base.OnShow(e);
    }

    void On_rewardBtn_Tap()
    {
        SingletonMono<Game>.Instance.AddDiam(diam);
        HideSelf();
    }
    protected override CurrencyNs.Currency GetAdBouns()
    {
        return diam;
    }

    protected override void OnAdSuccess()
    {
        // A payload of 50 diamonds gives 100 through the video.
        SingletonMono<Game>.Instance.AddDiam(diam * 2);
        HideSelf();
    }
    public new class VO : UnlockPanel.VO
    {
        public CurrencyNs.Currency diam;
        public static VO C4_Boat(string name, CurrencyNs.Currency diam)
        {
            VO vo = new VO();
            vo.name = name;
            // For a boat named X, the sprite comes from Image/Unlock/Boat/X and the model from
            // Prefab/Skin/Boat/Color/X.
            vo.spUrl = "Image/Unlock/Boat/" + name;
            vo.meshUrl = "Prefab/Skin/Boat/Color/" + name;
            vo.uiName = UIName.UnlockItemPanel;
            vo.type = UnlockPanel.VO.Type.Boat;
            vo.diam = diam;
            return vo;
        }
    }
}
