/// <summary>
/// Wires the Megre screen to the Game singleton. OnInit runs once and gives five buttons tap
/// handlers: mission, lottery, sign-in and shop open their panels, and play opens MapPanel with
/// Game's current stage context. It also initialises the view, menu, money bar and red point, binds
/// the model's totleProfit to the money bar's profit text and hands flowItem to Game's megre. Show
/// and hide switch megre, the menu and the red point together. The human buff button is refreshed
/// on show and disposed on hide, and its tap plays a reward video for AdSlot.BuffAddHuman, passing
/// humanBuffBtn.SetBuff.
/// </summary>
public class MegrePage : UIBase
{
    public MegreMode.Views.Megre.Main megreView;
    public MegreMemu megreMemu;
    public MegreMode.Views.FlowItem flowItem;
    public MoneyBarMegre moneyBar;
    public RedPointChecker redPoint;
    public UIButton playBtn;
    public UIButton missionBtn;
    public UIButton lotteryBtn;
    public UIButton signInBtn;
    public UIButton shopBtn;
    public CDBuffBtn humanBuffBtn;

    protected override void OnInit()
    {
        playBtn.AddClick(On_playBtn_Tap);
        missionBtn.AddClick(On_missionBtn_Tap);
        lotteryBtn.AddClick(On_lotteryBtn_Tap);
        signInBtn.AddClick(On_signInBtn_Tap);
        shopBtn.AddClick(On_shopBtn_Tap);
        humanBuffBtn.Init(SingletonMono<Game>.Instance.data.lsBuff.humanUp, On_humanBuffBtn_Tap);

        megreView.Init();
        megreMemu.Init();
        moneyBar.Init();
        MegreMode.Mgr.Instance.model.totleProfit.OnAndInit(moneyBar.On_profitTxt_VC);
        redPoint.Init();
        SingletonMono<Game>.Instance.megre.SetFlowItem(flowItem);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        SingletonMono<Game>.Instance.megre.Show();
        megreMemu.Show();
        redPoint.Show();
        humanBuffBtn.UpdateBtnState();
    }

    protected override void OnHide(UISwitchEvent e)
    {
        SingletonMono<Game>.Instance.megre.Hide();
        megreMemu.Hide();
        redPoint.Hide();
        humanBuffBtn.Dispose();
    }

    private void On_playBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MapPanel, SingletonMono<Game>.Instance.GetCurStageContext());
    }

    private void On_missionBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MissionPanel);
    }

    private void On_lotteryBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.LotteryPanel);
    }

    private void On_signInBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.SignInPanel);
    }

    private void On_shopBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.ShopPanel);
    }

    private void On_humanBuffBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.BuffAddHuman, humanBuffBtn.SetBuff, "完整观看视频后才能领取开局加人", "完整观看视频后才能领取开局加人");
    }
}
