/*
 * Spins the object about its own Y axis at anglePerSecond degrees per second, scaled by frame time
 * each Update.
 */
using UnityEngine;

public class Rorate_Forever : MonoBehaviour
{
    /// <summary>
    /// 每秒效果值
    /// </summary>
    public float anglePerSecond = 360f;

    //x，y，z分别表示绕x，y，z旋转
    private Vector3 vRotate = Vector3.zero;

    void Update()
    {
        //绕自身y轴旋转，每秒anglePerSecond度
        vRotate.y = anglePerSecond * Time.deltaTime;
        transform.Rotate(vRotate, Space.Self);
    }
}
