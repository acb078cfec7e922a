/*
 * A pooled sparkle image that bursts outward from its parent's center, fades in while moving,
 * fades out, and then returns itself to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using WDPool;

public class StarImage : Image,IRecycable
{
    Sequence sq;
    public void OnRecycle()
    {
        // Stops a sequence that is still running when the image is recycled early; the end
        // callback clears sq first, so it is not killed from inside itself.
        if(sq!=null)sq.Kill();
    }
    public void Show(ComponentPoolR<StarImage> pool)
    {
        float time = Random.Range(0.5f,1);
        transform.localScale = Vector3.one * Random.Range(0.5f,1);
        transform.localPosition = Vector3.zero;
        Color cl = color;
        cl.a = 0;
        color = cl;


        // Example: with a time of 0.8 the star moves and fades in until 0.8 s, fades out until 1.3
        // s, then recycles. The target lies within 450 units in the XY plane.
        Vector3 target = Random.insideUnitSphere * Random.Range(350f,450f);
        target.z = 0;
        sq = DOTween.Sequence();
        sq.Insert(0,transform.DOLocalMove(target, time));
        sq.Insert(0,DOTweenModuleUI.DOFade(this,1, time));
        sq.Insert(time,DOTweenModuleUI.DOFade(this,0, 0.5f));
        sq.InsertCallback(time+0.5f,()=>{
            sq = null;
            pool.Recycle(this);
            });
    }
}
