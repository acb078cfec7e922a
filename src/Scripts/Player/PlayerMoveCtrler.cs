/*
 * Forwards the on-screen joystick's move, start and end events to movement handlers. A handler is
 * only removed if the same delegate instance is passed back.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BoatNS
{
    public class PlayerMoveCtrler : MoveCtrler
    {
        ETCJoystick js;
        public PlayerMoveCtrler()
        {
            js = SingletonMono<Game>.Instance.input.joystick;
        }

        public override bool isOnDrag => js.isOnDrag;

        public override void ListenMove(bool isOn, UnityAction<Vector2> handler)
        {
            // The joystick runs in fixed update only while a move handler is attached.
            js.useFixedUpdate = isOn;
            if (isOn) js.onMove.AddListener(handler);
            else js.onMove.RemoveListener(handler);
        }
        public override void ListenMoveStart(bool isOn, UnityAction handler)
        {
            if (isOn) js.onMoveStart.AddListener(handler);
            else js.onMoveStart.RemoveListener(handler);
        }
        public override void ListenMoveStop(bool isOn, UnityAction handler)
        {
            if (isOn) js.onMoveEnd.AddListener(handler);
            else js.onMoveEnd.RemoveListener(handler);
        }
    }
}
