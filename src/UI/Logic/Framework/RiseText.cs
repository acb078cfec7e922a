/*
 * Floating text effect backed by a pool of Text copies made from a prefab. Each Show takes an item
 * from the pool and tweens its local y to height over duration. It then moves the item back to its
 * local origin and returns it to the pool. The longer constructors chain down to the one that
 * builds the pool and then set duration and height; without them, both stay 0.
 */
using DG.Tweening;
using UnityEngine;
using Text = UnityEngine.UI.Text;
using WDPool;


internal class RiseText
{
    public float height;
    public float duration;

    private ComponentPool<Text> pool;


    public RiseText(Text toaseItemPfb)
    {
        pool = new ComponentPool<Text>(5, toaseItemPfb.gameObject, toaseItemPfb.transform.parent);
    }


    public RiseText(Text toaseItemPfb, float duration, float height) : this(toaseItemPfb, duration)
    {
        this.height = height;
    }


    public RiseText(Text toaseItemPfb, float duration) : this(toaseItemPfb)
    {
        this.duration = duration;
    }


    public virtual Text Show()
    {
        var item = pool.Get();

        // This overload keeps whatever text the pooled item last showed.
        item.transform.DOLocalMoveY(height, duration).onComplete = () => OnMoveEnd(item);

        return item;
    }


    public virtual Text Show(string msg)
    {
        var item = pool.Get();

        item.text = msg;
        // The tween moves to an absolute local y, so height is where the item stops, not how far
        // it travels.
        item.transform.DOLocalMoveY(height, duration).onComplete = () => OnMoveEnd(item);

        return item;
    }


    protected virtual void OnMoveEnd(Text item)
    {
        // Resets x, y and z to zero, so the next use starts from the origin.
        item.transform.localPosition = Vector3.zero;
        pool.Recycle(item);
    }
}
