/*
 * Shows a gold reward (offline earnings or a picked-up item) and credits it as soon as the panel
 * opens. Its ad button plays a reward video, and on success it credits the same amount again
 * through CoinPanel's coin burst before closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CurrencyNs;

public class GetCoinPanel : UnlockPanelBase
{
    public Text info1Txt;
    public Text info2Txt;
    public UIButton adBtn;
    public Text coinTxt;

    private VO vo;

    protected override bool isShowBanner { get { return false; } }
    protected override bool isPlaySeOnShow { get { return false; } }

    protected override void OnInit()
    {
        base.OnInit();
        this.adBtn.AddClick(this.On_adBtn_Tap);
    }

    private void On_adBtn_Tap()
    {
        Game.Instance.ad.ShowRewardVideo(AdSlot.Unknow, this.OnAdSuccess);
    }

    private void OnAdSuccess()
    {
        // Splits vo.gold across 50 flying coins, each worth vo.gold / 50. ShowCoinAnime adds 50
        // times that to stored gold, on top of the amount OnShow already added, and then hides
        // this panel.
        CoinPanel.ShowCoinAnime(50, this.vo.gold / 50, this.HideSelf);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        this.vo = e.data as VO;

        this.info1Txt.text = this.vo.info1;
        this.info2Txt.text = this.vo.info2;
        // The reward is granted at show time, so closing without the ad still keeps it.
        Game.Instance.data.gold.Value += this.vo.gold;
        coinTxt.text = "+" + this.vo.gold;
    }

    public class VO
    {
        public ShowFor showFor;
        public string info1;
        public string info2;
        public Currency gold;

        public static VO Show4FlowItem(Currency gold)
        {
            return new VO() { showFor = ShowFor.FlowItem, gold = gold, info1 = "恭喜获得", info2 = "" };
        }

        public static VO Show4OffLine(Currency gold)
        {
            return new VO() { showFor = ShowFor.OffLine, gold = gold, info1 = "欢迎回来", info2 = "离线期间获得收益" };
        }

        public enum ShowFor { OffLine, FlowItem }
    }
}
