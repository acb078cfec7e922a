/// <summary>
/// Stage item (drop / buff) types; the names are the prefab names under Resources/Prefab/Stage/Item/ and the names in Json/StageItem.
/// Grouped as DropItem maps them: buffs, boat widgets, actions.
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
