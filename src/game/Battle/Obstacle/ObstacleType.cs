/// <summary>
/// 障碍物，名字即 Resources/Prefab/Stage/Obstacle/ 下的预制体名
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
