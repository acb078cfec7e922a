/// <summary>
/// 关卡道具，名字即 Resources/Prefab/Stage/Item/ 下的预制体名
/// </summary>
public enum StageItemType
{
    None,
    Speed,
    SuperHit,
    SuperWave,
    Shield,
    AroundHammer,
    AutoWaterGun,
    FrontDualHammer,
    ThrowBomb,
    ThrowBomb_Timer,
}
