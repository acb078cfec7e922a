/// <summary>
/// Effect types; the names are the prefab names under Resources/Prefab/FX/ and the keys of the effect pools.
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
