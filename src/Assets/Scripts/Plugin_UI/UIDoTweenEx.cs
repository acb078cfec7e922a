using DG.Tweening;
using UnityEngine;

public static class UIDoTweenEx
{
    /// <summary>
    /// 把 anchor 的父节点移到 anchor 现在所在的位置
    /// </summary>
    public static Tweener MoveByAnchor(RectTransform anchor, float time)
    {
        return anchor.parent.DOMove(anchor.position, time);
    }
}
