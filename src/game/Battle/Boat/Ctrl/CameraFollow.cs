/*
 * Two cameras. CameraFollow eases its position toward a target plus an offset during physics ticks
 * and keeps facing the target. Camera_PoolIO adds tweened zoom on an inner camera, a shake, and
 * the current distance to the target.
 */
using UnityEngine;
using DG.Tweening;

public class Camera_PoolIO: CameraFollow {
    public Transform interCamera;
    public float distance;

    public void SetLv(int lv) {
        // Zooms back along local z by the level's mapping value times fbDisPreLv, over fbTime
        // seconds.
        interCamera.DOLocalMoveZ(-Config.cameraLvZoomMapping[lv] * Config.Camera.fbDisPreLv, Config.Camera.fbTime, false);
    }

    public void SetHightJump()
    {
        // Uses a fixed factor of 20 in place of a level mapping.
        interCamera.DOLocalMoveZ(-20 * Config.Camera.fbDisPreLv, Config.Camera.fbTime, false);
    }

    public void Vibrate()
    {
        interCamera.DOShakePosition(0.5f, 1, 10, 90, false, true);
    }

    void Update()
    {
        distance = (transform.position - target.position).magnitude;
    }
}

public class CameraFollow : MonoBehaviour {
    public Transform target;
    public Vector3 posOffset;
    public float smooth = 10;

    void FixedUpdate() {
        // Closes a fixed fraction of the gap each tick. With smooth 10 and fixedDeltaTime 0.02,
        // the camera moves 20% of the way per step, and a product of 1 or more makes it snap.
        transform.position = Vector3.Lerp(transform.position, target.position + posOffset, Time.fixedDeltaTime * smooth);
        transform.LookAt(target);
    }
}
