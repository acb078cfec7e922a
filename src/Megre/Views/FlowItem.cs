/*
 * Periodic bonus banner. After waitTime it slides underItem across the screen showing totleProfit
 * × coef; when the slide ends it hides and schedules the next run. timer holds the pending Timer
 * id, and -1 means this object has nothing scheduled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CurrencyNs;
namespace MegreMode.Views
{
    public class FlowItem:MonoBehaviour
    {
        public Transform underItem;
        public Button itemBtn;
        public Text infoTxt;
        public float startWidth = 500f;
        public float flowTime = 30f;//滚完大约需要时间
        public float waitTime = 40f;
        public float coef = 3f;
        public Currency bonus;
        int timer = -1;

        void Start()
        {
            underItem.gameObject.SetActive(false);
        }
        public void SetBouns(Currency bouns)
        {
            bonus = bouns;
            infoTxt.text = bouns + "";
        }
        public void Show()
        {
            // Any pending run is cleared first, so repeated Show calls leave only one scheduled
            // start.
            if(timer!=-1) Timer.ClearTimeOut(timer);
            timer = Timer.SetTimeOut(StartFlow, waitTime);
        }
        public void Hide()
        {
            if(timer!=-1)
            {
                Timer.ClearTimeOut(timer);
                timer = -1;
                StopFlow();
            }
            else
            {
                underItem.gameObject.SetActive(false);
            }
        }
        public void StartFlow()
        {
            SetBouns(Mgr.Instance.model.totleProfit.Value * coef);
            underItem.gameObject.SetActive(true);
            underItem.localPosition = new Vector3(-startWidth, 0, 0);
            // With the defaults, the banner travels from x -500 to 500 in 30 seconds while bobbing
            // to y -600 in five 6-second yoyo loops, so both tweens end together.
            underItem.DOLocalMoveX(startWidth, flowTime).SetEase(Ease.Linear).onComplete = Restart;
            underItem.DOLocalMoveY(-600, flowTime / 5).SetLoops(5, LoopType.Yoyo);
        }
        public void Restart()
        {
            // Kills every tween on underItem, including the bobbing one, before hiding it.
            underItem.DOKill();
            underItem.gameObject.SetActive(false);
            if(timer!=-1) Timer.ClearTimeOut(timer);
            timer = Timer.SetTimeOut(StartFlow, waitTime);
        }
        public void StopFlow()
        {
            underItem.DOKill();
            underItem.gameObject.SetActive(false);
        }
       
    }
}
