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
        var bs = 2 * Mathf.PI * (360f / number) / 360 * 0.5f;
        var size = 2 * Mathf.PI * (r + 0.5f) / number;
        for (int i = 0; i < number; i++)
        {
            var s = 2 * Mathf.PI * ((float)i / number) + bs;
            var tt = GameObject.Instantiate(pfb).transform;
            tt.SetParent(parent);

            var x = Mathf.Sin(s) * r;
            var z = Mathf.Cos(s) * r;

            tt.position = new Vector3(x, 0, z);
            tt.localScale = new Vector3(size, tt.localScale.y, tt.localScale.z);
            tt.rotation = Quaternion.LookRotation(tt.position, Vector3.up);
        }
    }
}
