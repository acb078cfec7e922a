/// <summary>
/// 广告位（哪里调用的广告）
/// </summary>
public enum AdSlot
{
    /// <summary>
    /// Unknow is the default value 0, and VVipCtrler passes it for its stage-end and end-tap
    /// checkpoints.
    /// </summary>
    Unknow,
    Banner,
    BuffAddHuman,
    ChestKey,
    EndCoinX3,
    Lottery,
    MegreAuto,
    MegreBuy,
    MegreSpeed,
    Revive,
    ShopTrial,
    ShopVip,
    SignIn,
    SkinBoat,
    Trial,
    /// <summary>放弃试用时的插屏</summary>
    TrialFS,
    UnlockCommon,
    UnlockCpt,
    WorldMatch,
}
