/// <summary>
/// 特效，名字即 Resources/Prefab/FX/ 下的预制体名
/// </summary>
public enum FX
{
    BoatBreak,
    BoatHitBoat,
    GetCoin,
    GetItem,
    HighJumpCursor,
    HumanDrodWater,
    HumanDropTrail,
    /// <summary>
    /// The four ItemState_ entries share their suffixes with the StageItemType values used by
    /// PlayPage's buff icons.
    /// </summary>
    ItemState_Shield,
    ItemState_Speed,
    ItemState_SuperHit,
    ItemState_SuperWave,
    JumpAtk_Kill,
    JumpAtk_Lv1,
    JumpAtk_Lv2,
    JumpAtk_Lv3,
    PoseLvUp,
    StageWin,
    WaveHitBoat,
}
