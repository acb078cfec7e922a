/*
 * Shop poster that depends on the VIP level. Below level 1 it sells the first VIP level for 800
 * gold. From level 1 up it offers a trial that, after a reward video, starts the current stage
 * with a random trial skin. It listens to vipLv only until trial mode is reached, then
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItem_Post : ShopItemBase
{
    const int value = 800;
    LocalStorageBBInt vipLv;
    public Image mainImg;
    public GameObject vip1Post;
    public GameObject trailPost1, trailPost2;

    HumanSkinJO jo;
    bool isTrail;
    bool IsTrail(int viplv)
    {
        return viplv >= 1;
    }
    public override void Init()
    {
        base.Init();
        vipLv = SingletonMono<Game>.Instance.data.vipLv;
        isTrail = IsTrail(vipLv.Value);
        if (!isTrail)
        {
            vipLv.OnAndInit(On_vipLv_VC);
        }
    }
    public override void OnShow()
    {
        // In trial mode each show picks a new random skin, so both the poster and the skin used on
        // success change from one show to the next.
        if (isTrail)
        {
            UpdateState();
        }
    }
    void UpdateState()
    {
        vip1Post.SetActive(!isTrail);
        jo = isTrail ? TrialPanel.GetRandomTrialSkin() : null;
        // The poster choice depends on whether the picked skin's name equals "13"; isTrail is
        // checked first, so a null jo is never read.
        trailPost1.SetActive(isTrail && jo.name == "13");
        trailPost2.SetActive(isTrail && jo.name != "13");
    }
    void On_vipLv_VC(object nv, object ov)
    {
        isTrail = IsTrail((int)nv);
        UpdateState();
        if (isTrail)
        {
            vipLv.Off(On_vipLv_VC);
        }
    }
    protected override void OnBtnTap()
    {
        if (!isTrail)
        {
            ShopPanel.ActionByGold(value, ShopPanel.OnVipUp);
            return;
        }
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.ShopTrial, OnAdSuccess, "完整观看视频后才能试用套装", "完整观看视频后才能试用套装");
    }
    void OnAdSuccess()
    {
        TrialPanel.RunGameWithTrial(SingletonMono<Game>.Instance.GetCurStageContext(), jo);
    }
}
