/// <summary>
/// Boat widget items (the StageItemType values DropItem maps to Widget); the names are the prefab names under Resources/Prefab/Stage/BoatWidgetItem/.
/// </summary>
public enum StateItemType_Widget
{
    AroundHammer,
    AutoWaterGun,
    FrontDualHammer,
}
