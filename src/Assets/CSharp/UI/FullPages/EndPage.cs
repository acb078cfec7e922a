/*
 * Shows the stage-end results. It credits the rank and kill bonus to gold at once, slides in the
 * ranking, key and bottom panels, and rolls the bonus numbers. It then runs queued follow-up steps
 * (key reveal, chest panel, unlock panels) one at a time before showing the exit buttons. Each
 * step is handed CheckAnyMoreAction or CheckAnyMoreUnlock as its completion callback, so the steps
 * run strictly in order, and an empty queue ends in ShowContinueBtn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class EndPage : UIBase
{
    public RectTransform rankGrp, rankHideAnchor;
    public ExpBar expBar;
    public EndPgsBar pgsBar;
    public Text rankBounsTxt, skillBounsTxt;
    public Transform btnRoot;
    public UIButton continueBtn, continueAdBtn, jumpToTycoonBtn;
    public Text jumpHumanCountTxt;
    private CurrencyNs.Rollnum rankCoinRn, skillCoinRn;
    public RectTransform bottomHideAnchor;
    public EndRankItem[] ris;
    public KeyBar keyBar;
    public RectTransform keyHideAnchor;
    public BigKey bigKey;
    /// <summary>
    /// Holds the endless shake tween on the highlighted button; OnHide disposes it so the loop
    /// stops with the page.
    /// </summary>
    SingleTweener adbST = new SingleTweener();
    int showCount;
    const float animeTime = 0.3f;
    CurrencyNs.Currency bounsCoin;
    /// <summary>
    /// Each queued step must end by calling back into a queue drain, or the button row never
    /// appears.
    /// </summary>
    Queue<System.Action> actions = new Queue<System.Action>();
    Queue<UnlockPanel.VO> unlocks = new Queue<UnlockPanel.VO>();
    protected override void OnInit()
    {
        continueBtn.AddClick(On_continueBtn_Tap);
        continueAdBtn.AddClick(On_continueAdBtn_Tap);
        jumpToTycoonBtn.AddClick(On_jumpToTycconBtn_Tap);
        ris = rankGrp.gameObject.GetComponentsInChildren<EndRankItem>();
        rankCoinRn = new CurrencyNs.Rollnum(rankBounsTxt);
        skillCoinRn = new CurrencyNs.Rollnum(skillBounsTxt);
        keyBar.Init();
        Destroy(expBar.gameObject);
    }
    static int adBounsCoinsPrice = 50;
    protected override void OnHide(UISwitchEvent e)
    {
        adbST.Dispose();
    }
    protected override void OnShow(UISwitchEvent e)
    {
        StageEndContext ctx = e.data as StageEndContext;
        Data data = SingletonMono<Game>.Instance.data;
        UnlockCtrler lockdata = SingletonMono<Game>.Instance.data.unlock;
        showCount++;
        rankBounsTxt.text = skillBounsTxt.text = "0";
        btnRoot.gameObject.SetActive(false);
        bigKey.gameObject.SetActive(false);
        pgsBar.OnShow(lockdata.curValue, ctx.isValidPlay);
        CurrencyNs.Currency rankCoin = data.currency.GetStageTotleRankGold(ctx.playerTotleRankIndex);
        CurrencyNs.Currency skillCoin = data.currency.GetStageKillRankGold(ctx.playerKillRankIndex);
        bounsCoin = rankCoin + skillCoin;
        // Gold is credited before any animation runs; the coin panel display catches up later in
        // OnNumberAnimeEnd.
        data.gold.Value += bounsCoin;
        if (bigKey.IsShowKey(ctx))
        {
            actions.Enqueue(ShowKey);
            // The chest step is queued right after the key step, so it opens only when this key
            // fills the bar.
            if (keyBar.IsFullInNext())
            {
                actions.Enqueue(ShowChestPanel);
            }
        }
        if (ctx.isValidPlay)
        {
            CollectUnlock(lockdata.curData);
        }
        if (unlocks.Count > 0)
        {
            // This single step drains the whole unlock queue and ends with the button row itself
            // rather than returning to actions, so it must be queued last.
            actions.Enqueue(CheckAnyMoreUnlock);
        }
        HandleRank(ctx.rankedBoats);
        MoveByAnchor(keyHideAnchor, 1f);
        // The number rolls and progress bar start only once the bottom panel lands;
        // OnNumberAnimeEnd fires animeTime later, when the rolls finish.
        MoveByAnchor(bottomHideAnchor, 1f).SetEase(Ease.OutBack).onComplete = delegate ()
        {
            rankCoinRn.Roll(0, rankCoin, animeTime);
            skillCoinRn.Roll(0, skillCoin, animeTime);
            if (ctx.isValidPlay)
            {
                pgsBar.RunAnime(animeTime);
            }
            Timer.SetTimeOut(OnNumberAnimeEnd, animeTime);
        };
    }

    /// <summary>
    /// Fills the rank rows with a window of boats that starts two places above the player and
    /// shifts back when it runs past the end. Example with 5 rows, 10 boats and the player at index
    /// 8: start is 6 and end is 10, which is only 4 rows, so start becomes 5 and the rows show
    /// places 6 to 10.
    /// </summary>
    void HandleRank(List<Boat> boats)
    {
        if (boats == null) boats = Stage.GetBoatList_FinalRanked();
        int index = boats.FindIndex(b => b.data.isPlayer);
        int start = Mathf.Max(0, index - 2);
        int end = Mathf.Min(boats.Count, start + ris.Length);
        if (end - start < ris.Length)
        {
            start = Mathf.Max(0, end - ris.Length);
        }
        for (int i = start; i < end; i++)
        {
            ris[i - start].Set(boats[i], i + 1);
        }
        MoveByAnchor(rankHideAnchor, 1f);
    }

    void OnNumberAnimeEnd()
    {
        Stage.Instance.coinPanel.AddValue(bounsCoin);
        CheckAnyMoreAction();
    }
    void ShowKey()
    {
        bigKey.ShowKey(keyBar.GetNextKey().transform.position, CheckAnyMoreAction);
        SingletonMono<Game>.Instance.audio.PlaySe(SE.GetKey);
    }
    void ShowChestPanel()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.ChestPanel, (System.Action)CheckAnyMoreAction);
    }
    void CheckAnyMoreAction()
    {
        if (actions.Count == 0)
        {
            ShowContinueBtn();
            return;
        }
        // A zero timeout starts the next step outside the callback that just finished.
        Timer.SetTimeOut(RunOneAction, 0);
    }
    void RunOneAction()
    {
        actions.Dequeue()();
    }
    void CollectUnlock(UnlockCtrler.MapData data)
    {
        if (data == null) return;
        switch (data.unlockType)
        {
            case "Human":
                SingletonMono<Game>.Instance.data.usingHumanName.Value = data.unlockName;
                unlocks.Enqueue(UnlockPanel.VO.C4_Human(data.unlockName));
                break;
            case "Item":
                unlocks.Enqueue(UnlockPanel.VO.C4_Item(data.unlockName));
                break;
            case "Obstacle":
                unlocks.Enqueue(UnlockPanel.VO.C4_Obstacle(data.unlockName));
                break;
        }
    }
    void CheckAnyMoreUnlock()
    {
        if (unlocks.Count == 0)
        {
            ShowContinueBtn();
            return;
        }
        Timer.SetTimeOut(ShowOneUnlock, 0);
    }
    void ShowOneUnlock()
    {
        UnlockPanel.VO vo = unlocks.Dequeue();
        vo.onEnd = CheckAnyMoreUnlock;
        SingletonMono<Game>.Instance.ui.ShowPanel(vo.uiName, vo);
    }
    void ShowContinueBtn()
    {
        btnRoot.gameObject.SetActive(true);
        // The tycoon jump replaces the ad button only when a tycoon exists, the player collected
        // at least one person, and this is an odd-numbered show.
        bool isHelitr = SingletonMono<Game>.Instance.hasTycoon && Stage.Instance.player.humanCount > 0 && showCount % 2 == 1;
        continueAdBtn.gameObject.SetActive(!isHelitr);
        jumpToTycoonBtn.gameObject.SetActive(isHelitr);
        if (isHelitr)
        {
            jumpHumanCountTxt.text = "本局收集" + Stage.Instance.player.humanCount + "人";
        }
        // After a 1.9 s pause a 1.5 s shake plays, and the sequence loops forever, so the button
        // pulses about every 3.4 s.
        adbST.tween = DOTween.Sequence().Insert(1.9f, (isHelitr ? jumpToTycoonBtn : continueAdBtn).transform.DOShakeScale(1.5f, 0.1f).SetEase(Ease.InQuart)).SetLoops(-1);
    }

    void On_continueBtn_Tap()
    {
        SingletonMono<Game>.Instance.vvip.OnEndTap(false);
        SingletonMono<Game>.Instance.GotoMain();
    }
    void On_continueAdBtn_Tap()
    {
        SingletonMono<Game>.Instance.vvip.OnEndTap(true);
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.EndCoinX3, OnAdSuccess, "完整观看视频后才能领取金币", "完整观看视频后才能领取金币");
    }
    void OnAdSuccess()
    {
        // The bonus was already added in OnShow. This passes 50 and twice the bonus divided by 50,
        // so a bonus of 1000 gives 40, then it returns to the main screen.
        CoinPanel.ShowCoinAnime(adBounsCoinsPrice, bounsCoin * 2 / adBounsCoinsPrice, SingletonMono<Game>.Instance.GotoMain);
    }
    void On_jumpToTycconBtn_Tap()
    {
        MoveOut();
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.HelicopterPanel, null);
    }

    void MoveOut()
    {
        gameObject.SetActive(false);
    }

    Tweener ShowAnchor(Transform anchor, bool isShow, float time)
    {
        anchor.parent.gameObject.SetActive(isShow);
        if (!isShow)
        {
            return null;
        }
        return MoveByAnchor(anchor, time);
    }

    /// <summary>
    /// Slides a panel in from hiding. It records the parent's resting local position, jumps the
    /// parent back by the anchor's local offset, then tweens it back to rest.
    /// </summary>
    Tweener MoveByAnchor(Transform anchor, float time)
    {
        Vector3 target = anchor.parent.localPosition;
        anchor.parent.localPosition -= anchor.localPosition;
        return anchor.parent.DOLocalMove(target, time);
    }
    Tweener MoveBackByAnchor(Transform anchor, float time)
    {
        return anchor.parent.DOLocalMove(anchor.parent.localPosition - anchor.localPosition, time);
    }
}
