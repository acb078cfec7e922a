using UnityEngine;

/// <summary>
/// 注册到 ColliderMgr 的碰撞体和它所属的对象（与 type 对应）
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
