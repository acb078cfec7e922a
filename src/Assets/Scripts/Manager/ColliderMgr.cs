/*
 * Maps each registered Collider to a ColliderInfo that names what the collider belongs to. Code
 * that holds only a collider can use it to reach the boat, boat head, wave, human, obstacle or
 * item behind it. A lazily created singleton holds a single dictionary. Each Register overload
 * builds the info with the matching ColliderType and overwrites any earlier entry for that
 * collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderMgr
{
    private static ColliderMgr _instance;
    public static ColliderMgr Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ColliderMgr();
            return _instance;
        }
    }

    private Dictionary<Collider, ColliderInfo> _dict = new Dictionary<Collider, ColliderInfo>();

    /// <summary>
    /// Returns the default value of ColliderInfo for a collider that was never registered or has
    /// been unregistered.
    /// </summary>
    public ColliderInfo this[Collider cld]
    {
        get
        {
            _dict.TryGetValue(cld, out var info);
            return info;
        }
    }

    public void Register(Collider collider,ColliderInfo info)
    {
        _dict[collider] = info;
    }
    /// <summary>
    /// The pick and body colliders both resolve to the same boat, each with type Boat.
    /// </summary>
    public void Register(Collider pickCld, Collider bodyCld, Boat boat)
    {
        _dict[pickCld] = new ColliderInfo()
        {
            type = ColliderType.Boat,
            cld = pickCld,
            boat = boat,
        };
        _dict[bodyCld] = new ColliderInfo()
        {
            type = ColliderType.Boat,
            cld = bodyCld,
            boat = boat,
        };
    }
    public void Register(Collider cld, Boat boat)
    {
        _dict[cld] = new ColliderInfo()
        {
            type = ColliderType.Boat,
            cld = cld,
            boat = boat,
        };
    }
    public void RegisterHead(Collider cld, Boat boat)
    {
        _dict[cld] = new ColliderInfo()
        {
            type = ColliderType.BoatHead,
            cld = cld,
            boat = boat,
        };
    }

    public void Register(Collider cld, Wave wave)
    {
        _dict[cld] = new ColliderInfo()
        {
            type = ColliderType.Wave,
            cld = cld,
            wave = wave,
        };
    }

    public void Register(Collider cld, Human human)
    {
        _dict[cld] = new ColliderInfo()
        {
            type = ColliderType.Human,
            cld = cld,
            human = human,
        };
    }
    public void Register(Collider cld, ObstacleBase obstacle)
    {
        _dict[cld] = new ColliderInfo()
        {
            type = ColliderType.Obstacle,
            cld = cld,
            obstacle = obstacle,
        };
    }
    public void Register(Collider cld, DropItem item)
    {
        _dict[cld] = new ColliderInfo()
        {
            type = ColliderType.Item,
            cld = cld,
            item = item,
        };
    }

    public void Unregister(Collider cld)
    {
        if (_dict.ContainsKey(cld))
            _dict.Remove(cld);
    }

    /// <summary>
    /// Because the instance is dropped, the next Instance access starts with an empty registry.
    /// </summary>
    public void OnDestroy()
    {
        _dict.Clear();
        _instance = null;
    }
}
