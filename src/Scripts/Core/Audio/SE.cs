/// <summary>
/// 音效，名字即 Resources/Audio/SE/ 下的音频名
/// </summary>
public enum SE
{
    /// <summary>
    /// Each name is used through ToString as the key into AudioMgr's seClips, so renaming a member
    /// stops its clip from being found.
    /// </summary>
    AddHuman,
    BoatHitBoat,
    BuyBoat,
    ChestOpen,
    ChestShake,
    GetCoin,
    GetCoinUI,
    GetKey,
    GetReward,
    MegreAction,
    OpenBounsPanel,
    PickBoat,
    PlayBtn,
    StageLose,
    StageWin,
    UnlockBoat,
    UseKey,
}
