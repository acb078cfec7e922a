// Stand-in for EasyTouch Controls' ETCJoystick: a joystick whose axis the host's input sets (SetAxis, Release) and that raises its move events.
using System;
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : ETCBase
{
    public enum JoystickType
    {
        Dynamic
    }

    [Serializable] public class OnMoveStartHandler : UnityEvent { }
    [Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [Serializable] public class OnMoveSpeedHandler : UnityEvent<Vector2> { }
    [Serializable] public class OnMoveEndHandler : UnityEvent { }
    [Serializable] public class OnTouchStartHandler : UnityEvent { }
    [Serializable] public class OnTouchUpHandler : UnityEvent { }
    [Serializable] public class OnDownUpHandler : UnityEvent { }
    [Serializable] public class OnDownDownHandler : UnityEvent { }
    [Serializable] public class OnDownLeftHandler : UnityEvent { }
    [Serializable] public class OnDownRightHandler : UnityEvent { }

    public JoystickType joystickType;
    public RectTransform thumb;

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveSpeedHandler onMoveSpeed = new OnMoveSpeedHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();
    public OnDownUpHandler OnDownUp = new OnDownUpHandler();
    public OnDownDownHandler OnDownDown = new OnDownDownHandler();
    public OnDownLeftHandler OnDownLeft = new OnDownLeftHandler();
    public OnDownRightHandler OnDownRight = new OnDownRightHandler();
    public OnDownUpHandler OnPressUp = new OnDownUpHandler();
    public OnDownDownHandler OnPressDown = new OnDownDownHandler();
    public OnDownLeftHandler OnPressLeft = new OnDownLeftHandler();
    public OnDownRightHandler OnPressRight = new OnDownRightHandler();

    public bool isOnDrag { get; private set; }

    // The stick's position, within the unit circle: where the player's finger holds it.
    Vector2 axis;

    // The host's input: a drag of the stick to this position (a zero axis lets go).
    public void SetAxis(Vector2 value)
    {
        if (value == Vector2.zero)
        {
            Release();
            return;
        }
        axis = value.magnitude > 1 ? value.normalized : value;
        if (isOnDrag) return;
        isOnDrag = true;
        onTouchStart.Invoke();
        onMoveStart.Invoke();
    }

    // The host's input: the finger lets go of the stick.
    public void Release()
    {
        if (!isOnDrag) return;
        isOnDrag = false;
        axis = Vector2.zero;
        onMoveEnd.Invoke();
        onTouchUp.Invoke();
    }

    void Update()
    {
        // a dynamic joystick shows (and catches touches) only while it is held
        foreach (var g in GetComponentsInChildren<UnityEngine.UI.Graphic>()) g.enabled = isOnDrag;
        if (!useFixedUpdate) Move();
    }

    void FixedUpdate()
    {
        if (useFixedUpdate) Move();
    }

    void Move()
    {
        if (!isOnDrag || axis == Vector2.zero) return;
        onMove.Invoke(axis);
        onMoveSpeed.Invoke(axis);
    }
}
