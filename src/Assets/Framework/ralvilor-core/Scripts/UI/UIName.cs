/// <summary>
/// UI 名字，和 UI 类名一致（名字以 Page 结尾的是页面，其余是面板）
/// </summary>
public enum UIName
{
    LoadPage,
    EmptyPage,
    HomePage,
    MegrePage,
    PlayPage,
    EndPage,
    WorldIndexPage,
    ChestPanel,
    CoinPanel,
    EndPanel,
    GetCoinPanel,
    HelicopterPanel,
    MapPanel,
    MegreFreeLvUpPanel,
    MegreGuidePanel,
    MegreShopPanel,
    OptionPanel,
    RevivePanel,
    ShopPanel,
    TrialPanel,
    UnlockBoatPanel,
    UnlockCptPanel,
    UnlockItemPanel,
    UnlockJumpSkillPanel,
    UnlockPanel,
    WorldChoosePanel,
    WorldProcessPanel,
}
