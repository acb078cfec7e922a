/*
 * Shows a row of key slot images that light up to match the game's key count. Init collects the
 * slot images and subscribes to keyCount. Each change repaints the slots. GetCurKey and GetNextKey
 * return the slot for the latest or the upcoming key, using the last slot once the count reaches
 * the slot total.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class KeyBar:MonoBehaviour
{
    public Sprite grayKeySp;
    public Sprite colorKeySp;

    public Image[] keySlotsImg;

    private int _count;
    public int count { get { return _count; } }

    public void Init() {
        var images = GetComponentsInChildren<Image>().ToList();
        // GetComponentsInChildren lists this object's own Image first if it has one, and that
        // first entry is dropped so it never becomes a slot.
        images.RemoveAt(0);
        keySlotsImg = images.ToArray();
        
        SingletonMono<Game>.Instance.data.keyCount.OnAndInit(On_keyCount_VC);
    }

    public void Show() {

    }

    public bool IsFullInNext() {
        // True when one more key fills the bar, e.g. 3 slots with count 2 gives 3 >= 3.
        return count + 1 >= keySlotsImg.Length;
    }

    public Image GetCurKey() {
        if (_count< keySlotsImg.Length)
        {
            // Slot of the last lit key; with count 0 this clamps to slot 0.
            return keySlotsImg[Mathf.Max(0, _count - 1)];
        }
        else
        {
            return keySlotsImg[keySlotsImg.Length-1];
        }

    }

    public Image GetNextKey() {
        if (_count < keySlotsImg.Length)
        {
            return keySlotsImg[_count];
        }
        else
        {
            return keySlotsImg[keySlotsImg.Length - 1];
        }

    }

    private void On_keyCount_VC(object nv, object ov) {
         _count = (int)nv;
        for (int i = 0; i < keySlotsImg.Length; i++)
        {
            // Slots below the count get the colored sprite, e.g. count 2 of 4 colors slots 0 and
            // 1.
            keySlotsImg[i].sprite = i < _count ? colorKeySp : grayKeySp;
        }
    }
}
