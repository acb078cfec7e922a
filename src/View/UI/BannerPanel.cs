/// <summary>
/// Pool panel that shows the banner ad while it is visible.
/// </summary>
public class BannerPanel : PoolPanelBase {
    protected override bool isShowBanner => true;
}
