/*
 * Plays the stage-end banner. It drops in with a bounce, then for win or loss results it reveals
 * the crown and light, and finally a rank panel. A times-up result shows only its own title and
 * the drop. Other results fill in the rank and stage text according to whether the stage is a
 * common or a world stage. A chain of tween callbacks then reveals the hidden pieces one after
 * another.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndPanel : UIBase
{
    public RectTransform anchor;
    public GameObject timesUpTitle;
    public GameObject winLostTitle;

    public GameObject loseTitle; // 标题
    public GameObject winTitle;

    public GameObject loseCrown; // 皇冠
    public GameObject winCrown;

    public GameObject winLight; // 光亮
    public Text stageTxt;
    public Text rankTxt;

    /// <summary>
    /// Set from show data. OnWinLostAnimeEnd reads it later to choose between the win and lose
    /// crown.
    /// </summary>
    private StageEndContext ctx;

    protected override void OnShow(UISwitchEvent e)
    {
        this.ctx = e.data as StageEndContext;
        bool isTimesUp = this.ctx.type == StageEndContext.Type.TimesUp;
        this.timesUpTitle.SetActive(isTimesUp);
        this.winLostTitle.SetActive(!isTimesUp);
        // Drop-in over time (1 s) for every result type. Only non-times-up results hook the reveal
        // chain onto its completion.
        Tweener tw = this.MoveByAnchor(this.anchor, this.time);
        tw.SetEase(Ease.OutBounce);
        if (!isTimesUp)
        {
            tw.onComplete = this.OnWinLostAnimeEnd;
            switch (this.ctx.ctx.type)
            {
                case StageContext.Type.Common:
                    // Indices are zero-based, so the +1 gives one-based display, e.g.
                    // playerTotleRankIndex 0 shows as first place.
                    this.rankTxt.text = "第 " + (this.ctx.playerTotleRankIndex + 1) + " 名";
                    this.stageTxt.text = "第 " + (this.ctx.curStageIndex + 1) + " 关";
                    break;
                case StageContext.Type.World:
                    {
                        // On a world stage, any result other than Win shows the failure texts.
                        if (this.ctx.type == StageEndContext.Type.Win)
                        {
                            this.rankTxt.text = "晋级成功";
                            this.stageTxt.text = "胜 利";
                        }
                        else
                        {
                            this.rankTxt.text = "晋级失败";
                            this.stageTxt.text = "失 败";
                        }
                        break;
                    }
            }
            // Crowns, light and rank panel start hidden. The completion chain reveals them after
            // the bounce ends.
            this.loseCrown.SetActive(false);
            this.winCrown.SetActive(false);
            this.winLight.SetActive(false);
            this.rankTxt.transform.parent.gameObject.SetActive(false);
            this.loseTitle.SetActive(ctx.type == StageEndContext.Type.Dead);
            this.winTitle.SetActive(ctx.type == StageEndContext.Type.Win);
        }
    }

    private Tweener ShowAnchor(Transform anchor, bool isShow)
    {
        anchor.parent.gameObject.SetActive(isShow);
        if (!isShow)
        {
            return null;
        }
        return this.MoveByAnchor(anchor, this.time);
    }

    /// <summary>
    /// Moves the parent back by the anchor's local offset and tweens it home. Example: an anchor at
    /// (0, 800) starts the parent 800 units lower, then slides it up to its original spot.
    /// </summary>
    private Tweener MoveByAnchor(Transform anchor, float time)
    {
        Vector3 target = anchor.parent.localPosition;
        anchor.parent.localPosition -= anchor.localPosition;
        return anchor.parent.DOLocalMove(target, time);
    }

    private void OnWinLostAnimeEnd()
    {
        Transform crownTsf;
        if (this.ctx.type == StageEndContext.Type.Win)
        {
            // The light appears only on a win, scaling 0→1 over 1 s. Any other type falls through
            // to the lose crown.
            this.ActiveAndScale(this.winLight.transform, 0f, 1f, 1f);
            crownTsf = this.winCrown.transform;
        }
        else
        {
            crownTsf = this.loseCrown.transform;
        }
        this.ActiveAndScale(crownTsf, 0f, 1f, 0.5f).SetEase(Ease.OutBack).onComplete = this.OnWinLostAnimeEnd2;
    }

    private void OnWinLostAnimeEnd2()
    {
        // The rank panel scales down from 3× to 1× in 0.2 s with overshoot. It is the last step of
        // the chain.
        this.ActiveAndScale(rankTxt.transform.parent, 3f, 1f, 0.2f).SetEase(Ease.OutBack);
    }

    private Tweener ActiveAndScale(Transform tsf, float from, float to, float time)
    {
        tsf.gameObject.SetActive(true);
        tsf.localScale = Vector3.one * from;
        return tsf.DOScale(Vector3.one * to, time);
    }

    /// <summary>
    /// Duration in seconds for the drop-in tween used by OnShow.
    /// </summary>
    private float time = 1f;
}
