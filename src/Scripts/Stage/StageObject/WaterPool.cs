/*
 * Sizes the cover to the pool's diameter at start and rings it with copies of the wall template,
 * then hides the template.
 */
using UnityEngine;

public class WaterPool : MonoBehaviour
{
    public GameObject cover;
    public GameObject wall;
    public int count = 24;
    public int radius = 50;

    void Start()
    {
        if (cover)
        {
            cover.transform.localScale = new Vector3(radius * 2, 1, radius * 2);
        }

        if (wall)
        {
            InitWalls(count, radius, wall, wall.transform.parent);
            wall.SetActive(false);
        }
    }


    private void InitWalls(int number, float r, GameObject pfb, Transform parent)
    {
        // Half the angle between walls in radians, pi / number; with 24 walls that is 7.5 degrees,
        // so each wall sits midway between step boundaries.
        var halfStep = 2 * Mathf.PI * (360f / number) / 360 * 0.5f;
        // Each wall's width is one share of the circumference at r + 0.5, e.g. 2π·50.5/24 ≈ 13.2.
        var size = 2 * Mathf.PI * (r + 0.5f) / number;
        for (int i = 0; i < number; i++)
        {
            var angle = 2 * Mathf.PI * ((float)i / number) + halfStep;
            var wallTsf = GameObject.Instantiate(pfb).transform;
            wallTsf.SetParent(parent);

            var x = Mathf.Sin(angle) * r;
            var z = Mathf.Cos(angle) * r;

            wallTsf.position = new Vector3(x, 0, z);
            wallTsf.localScale = new Vector3(size, wallTsf.localScale.y, wallTsf.localScale.z);
            wallTsf.rotation = Quaternion.LookRotation(wallTsf.position, Vector3.up);
        }
    }
}
