/*
 * Spins about local Y by adding roundPreSecond × 360 × deltaTime degrees to the Euler angle.
 */
using UnityEngine;

public class RotSelfY : MonoBehaviour
{
    public float roundPreSecond = 0.2f;

    private void Update()
    {
        var eulers = transform.localEulerAngles;
        eulers.y += roundPreSecond * 360 * Time.deltaTime;
        transform.localEulerAngles = eulers;
    }
}
