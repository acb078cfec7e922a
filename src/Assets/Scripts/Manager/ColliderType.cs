/// <summary>
/// What a collider registered in ColliderMgr belongs to.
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
