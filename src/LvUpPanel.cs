/*
 * Shows the previous and current level icons, using the sprites for the data level minus one and
 * for the level itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LvUpPanel : UnlockPanelBase
{
    public Image lvFromImg;
    public Image lvToImg;

    protected override void OnShow(UISwitchEvent e)
    {
        var lvCtrler = SingletonMono<Game>.Instance.data.lv;
        var spDict = SingletonMono<Game>.Instance.res.lvIconDict;
        lvFromImg.sprite = spDict[lvCtrler.lv - 1];
        lvToImg.sprite = spDict[lvCtrler.lv];
    }
}
