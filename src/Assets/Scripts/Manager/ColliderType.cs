/// <summary>
/// 碰撞体所属对象的类型
/// </summary>
public enum ColliderType
{
    Boat,
    BoatHead,
    Human,
    Wave,
    Obstacle,
    Item,
}
