/*
 * Shows a spinning, bouncing cursor labelled with the current stage under a given transform, and
 * hides itself when that transform is null. Both looping tweens are kept in SingleTweeners so that
 * Hide can dispose them before reparenting the cursor to the root it is given.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapCursor : MonoBehaviour
{
    public GameObject cursor;
    public Text stageTxt;

    public void Show(Transform root,int curStage) {

        if (root==null)
        {
            gameObject.SetActive(false);
            return;
        }
  
        gameObject.SetActive(true);
        stageTxt.text = "第 " + curStage + " 关";

        // SetLoops(-1) repeats forever, so these tweens run until Hide disposes them.
        cursorRotST.tween = cursor.transform.DOLocalRotate(Vector3.up * 360, 2f, RotateMode.FastBeyond360).SetLoops(-1);
        cursorJumpST.tween = cursor.transform.DOLocalJump(Vector3.zero, 15f, 1, 0.6f).SetLoops(-1);
        Util.SetParent001(transform,root);
    }

    public void Hide(Transform root) {
        cursorRotST.Dispose();
        cursorJumpST.Dispose();
        transform.SetParent(root);
    }

    SingleTweener cursorRotST = new SingleTweener();
    SingleTweener cursorJumpST = new SingleTweener();
}
