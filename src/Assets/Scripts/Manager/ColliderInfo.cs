using UnityEngine;

/// <summary>
/// A collider registered in ColliderMgr and the stage object it belongs to (the one that matches type).
/// </summary>
public class ColliderInfo
{
    public ColliderType type;
    public Collider cld;
    public Boat boat;
    public Human human;
    public Wave wave;
    public ObstacleBase obstacle;
    public DropItem item;
}
