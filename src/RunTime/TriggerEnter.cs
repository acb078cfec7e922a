/*
 * Forwards this GameObject's OnTriggerEnter to any onEnter subscribers and does nothing when there
 * are none. cld looks up the GameObject's Collider on first read and caches it, and looks again if
 * it is missing or destroyed.
 */
using System;
using UnityEngine;

public class TriggerEnter : MonoBehaviour
{
    public event Action<Collider> onEnter;

    Collider _cld;
    public Collider cld
    {
        get
        {
            if (!_cld) _cld = GetComponent<Collider>();
            return _cld;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        onEnter?.Invoke(other);
    }
}
