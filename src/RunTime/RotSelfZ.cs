/*
 * Spins about local Z by adding roundPreSecond × 360 × deltaTime degrees to the Euler angle.
 */
using UnityEngine;

public class RotSelfZ : MonoBehaviour
{
    public float roundPreSecond = 0.2f;

    private void Update()
    {
        var eulers = transform.localEulerAngles;
        eulers.z += roundPreSecond * 360 * Time.deltaTime;
        transform.localEulerAngles = eulers;
    }
}
