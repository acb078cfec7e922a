using UnityEngine;

public class RotSelfX : MonoBehaviour
{
    public float roundPreSecond = 0.2f;

    private void Update()
    {
        var eulers = transform.localEulerAngles;
        eulers.x += roundPreSecond * 360 * Time.deltaTime;
        transform.localEulerAngles = eulers;
    }
}
