/*
 * Spins about local X at roundPreSecond turns per second, e.g. 0.2 → 72°/s.
 */
using UnityEngine;

public class RotSelfX : MonoBehaviour
{
    public float roundPreSecond = 0.2f;

    private void Update()
    {
        transform.Rotate(new Vector3(roundPreSecond * 360 * Time.deltaTime, 0, 0), Space.Self);
    }
}
