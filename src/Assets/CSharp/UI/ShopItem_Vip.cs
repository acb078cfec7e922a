/*
 * Shop entry for the next VIP level, showing the extra starting people from Config.vipPreHumanUp.
 * The first level costs 8000 gold and later levels a reward video, and both paths go through
 * ShopPanel.OnVipUp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItem_Vip : ShopItemBase
{
    LocalStorageBBInt vipLv;
    public UIButton goldBtn, adBtn;
    public GameObject mask;
    public Text vipLvTxt;
    public override void Init()
    {
        base.Init();
        goldBtn.AddClick(On_goldBtn_tap);
        adBtn.AddClick(On_adBtn_tap);
        vipLv = SingletonMono<Game>.Instance.data.vipLv;
        vipLv.OnAndInit(On_vipLv_VC);
    }

    void On_goldBtn_tap()
    {
        ShopPanel.ActionByGold(8000, ShopPanel.OnVipUp);
    }
    void On_adBtn_tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.ShopVip, ShopPanel.OnVipUp, "完整观看视频后才能增加开局加人", "完整观看视频后才能增加开局加人");
    }

    void On_vipLv_VC(object nv, object ov)
    {
        int curLv = (int)nv;
        int nextLv = curLv + 1;
        // Example with four entries: at level 3 the next level is 4, past the last index, so the
        // display clamps to 3, the mask shows and both buttons hide.
        bool isMax = nextLv >= Config.vipPreHumanUp.Length;
        if (isMax) nextLv = Config.vipPreHumanUp.Length - 1;
        mask.SetActive(isMax);
        infoTxt.text = "开局永久+" + Config.vipPreHumanUp[nextLv] + "人";
        vipLvTxt.text = "VIP" + nextLv;
        // Level 0 leads to next level 1 and the gold button; level 1 leads to next level 2 and the
        // ad button.
        bool showGold = nextLv <= 1;
         goldBtn.gameObject.SetActive(!isMax && showGold);
        adBtn.gameObject.SetActive(isMax ? false : !showGold);
    }
}
