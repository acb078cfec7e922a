/// <summary>
/// 船挂件道具，名字即 Resources/Prefab/Stage/BoatWidgetItem/ 下的预制体名
/// </summary>
public enum StateItemType_Widget
{
    AroundHammer,
    AutoWaterGun,
    FrontDualHammer,
}
