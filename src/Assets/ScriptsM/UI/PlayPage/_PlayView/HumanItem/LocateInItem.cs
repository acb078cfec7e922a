/*
 * An in-view boat label showing name and level. CalGlobalOfs derives shared height and scale
 * offsets from a reference boat's scale and the stage camera height, and LocateAllItem reads them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocateInItem : MonoBehaviour
{
    public static float SizeOffset;
    public static float UpOffset;
    public static Vector3 SizeOffsetV3;
    public static Vector3 UpOffsetV3;
    const float upOffset = 6.5f;
    const float sizeOffset = 20;

    public Text lvTxt;
    public Text nameTxt;
    protected int curLv;
    public static void CalGlobalOfs(Boat boat)
    {
        var bs = boat.transform.localScale.x;
        var py = Stage.Instance.cameraF.transform.position.y;
        UpOffset = bs * upOffset;
        // Example: boat scale 2 and camera y 50 give UpOffset 13 and SizeOffset 20 / 100 = 0.2.
        SizeOffset = sizeOffset / (py * bs);

        UpOffsetV3 = Vector3.up * UpOffset;
        SizeOffsetV3 = Vector3.one * SizeOffset;


    }
    public virtual void Set(Boat boat)
    {
        nameTxt.text = boat.data.name;
        this.curLv = boat.lv;
        lvTxt.text = $"Lv.{curLv}";
    }
    public virtual void Show(Boat boat)
    {
        // The text is rewritten only when the level actually changed.
        if (curLv == boat.lv) return;
        this.curLv = boat.lv;
        lvTxt.text = $"Lv.{curLv}";
    }
}
