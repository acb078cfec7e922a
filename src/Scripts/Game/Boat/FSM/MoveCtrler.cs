/*
 * Movement input source: the base version ignores every subscribe and unsubscribe call and never
 * reports a drag. Movement states subscribe through these methods.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BoatNS
{
    public class MoveCtrler
    {
        public virtual void ListenMove(bool isOn, UnityAction<Vector2> handler) { }
        public virtual void ListenMoveStart(bool isOn, UnityAction handler) { }
        public virtual void ListenMoveStop(bool isOn, UnityAction handler) { }
        public virtual bool isOnDrag { get { return false; } }
    }
}
