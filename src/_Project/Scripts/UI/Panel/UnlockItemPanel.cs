/*
 * Unlock panel that plays its Animation clip and a sound, and spawns pooled star images every 0.1
 * s while it is shown. Hiding stops the spawning and returns every star to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WDPool;

public class UnlockItemPanel : UnlockPanel
{
    public Animation anmn;
    public GameObject starPfb;

    ComponentPoolR<StarImage> starImgPool;
    int timer;

    /// <summary>
    /// The close button's delay equals the clip length, so it appears as the animation ends.
    /// </summary>
    protected override float showCloseBtnTime => anmn.clip.length;
    protected override void OnInit()
    {
        base.OnInit();
        // The template stays hidden; the pool clones it under the same parent, starting with 5
        // items.
        starPfb.SetActive(false);
        Transform parent = starPfb.transform.parent;
        starImgPool = new ComponentPoolR<StarImage>(5, starPfb, parent, true);
    }

    void StarFxImg()
    {
        timer = Timer.SetInterval(() =>
        {
            starImgPool.Get().Show(starImgPool);
        }, 0.1f);
    }

    protected override void OnShow(UISwitchEvent e) 
    {
        base.OnShow(e);
        anmn.Play();
        StarFxImg();
        SingletonMono<Game>.Instance.audio.PlaySe(SE.GetKey);
    }
    protected override void OnHide(UISwitchEvent e)
    {
        base.OnHide(e);
        // Without clearing the timer, the interval would keep pulling stars from the pool after
        // the panel is hidden.
        Timer.ClearTimer(timer);
        starImgPool.RecycleAll();
    }
}
