/*
 * Merge effect: two copies of the sprite one level below the merged item slide from either side
 * into the item's position. The item's own image stays hidden until they meet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace MegreMode.Views.Megre
{
    public class Anime : MonoBehaviour
    {
        public Image lImg, rImg;
        Image itemMainImg;
        public float xOfs = 100f;
        public float time = 0.5f;
        Tween tl, tr;
        bool isFree = true;
        /// <summary>
        /// Killing the tweens does not run OnComplete, so OnMoveEnd is called here to restore the
        /// hidden item image; isFree keeps it from running twice.
        /// </summary>
        public void Stop()
        {
            if(isFree) return;
            tl.Kill();
            tr.Kill();
            OnMoveEnd();
        }
        public void Show(Item item)
        {
            transform.position = item.transform.position;
            Stop();
            isFree = false;
            gameObject.SetActive(true);
            var sp = Resource.sps[item.ctrler.data.lv - 1];
            tl = Move(lImg, sp, xOfs, time).OnComplete(OnMoveEnd);
            tr = Move(rImg, sp, -xOfs, time);
            itemMainImg = item.mainImg;
            itemMainImg.enabled = false;
        }
        Tween Move(Image img, Sprite sp, float xPos, float time)
        {
            Tools.SetSprite(img, sp);
            // Each image starts at x = -xPos, so with xOfs 100 the left image starts at -100 and
            // the right one at +100.
            img.transform.localPosition = Vector3.left * xPos;
            return img.transform.DOLocalMoveX(0, time).SetEase(Ease.InBack);
        }
        void OnMoveEnd()
        {
            isFree = true;
            gameObject.SetActive(false);
            itemMainImg.enabled = true;
            itemMainImg = null;
            tl = null;
            tr = null;
        }

    }
}
