/// <summary>
/// Obstacle types; the names are the prefab names under Resources/Prefab/Stage/Obstacle/ and the names in Json/Obstacle.
/// </summary>
public enum ObstacleType
{
    None,
    Ball,
    Cactus,
    Fountain,
    HammerTop180,
    Trampoline,
    Windmill3R,
    Windmill4H,
}
