/*
 * Shows the player's gold as a rolling number and animates coins flying into it. The shown value
 * lives in curValue, separate from the stored gold. It changes by two routes: gold-change events,
 * which are listened to only while ChestPanel is open, and fly-in coins, which add their value
 * when they land. ShowCoinAnime is the static entry point. It credits the stored gold at once,
 * then shows this panel if needed and plays a burst of coins. The burst blocks input until it
 * ends, and the panel hides afterwards if it was not already showing.
 */
using UnityEngine;
using UnityEngine.UI;
using CurrencyNs;
using System;
using DG.Tweening;
using WDPool;

public class CoinPanel : UIPanelBase
{
    public Text coinTxt;
    public Transform coinAnchor;
    public GameObject coinPfb;
    /// <summary>
    /// Displayed total. It is seeded from stored gold in OnShow and then moved by AddValue and
    /// On_gold_VC, so while coins are in flight it can lag behind the stored gold.
    /// </summary>
    private Currency curValue;
    private CurrencyNs.Rollnum coinRn;
    private GameObjectPool pool;
    private AudioMgr audio;

    /// <summary>
    /// Radius of the outward burst. With speed 300, the longest outward move takes 260 / 300 ≈
    /// 0.867 s.
    /// </summary>
    private const float range = 260f;
    private const float speed = 300f;
    private const float scale = 2f;
    private const float flyTime = 0.7f;

    /// <summary>
    /// With a zero interval, every coin's timer gets delay i * 0, so the whole burst launches
    /// together, and count * interval adds nothing to the completion delay.
    /// </summary>
    private const float interval = 0f;

    protected override void OnInit()
    {
        this.audio = Game.Instance.audio;
        this.coinTxt.text = "";
        this.coinRn = new CurrencyNs.Rollnum(this.coinTxt, null);
        this.pool = new GameObjectPool(10, this.coinPfb, true);
    }

    protected override bool useMask { get { return false; } }

    /// <summary>
    /// Snapshots stored gold without rolling, so a reopened panel starts from the current amount.
    /// </summary>
    protected override void OnShow(UISwitchEvent e)
    {
        this.curValue = Game.Instance.data.gold.Value;
        this.coinTxt.text = this.curValue + "";

        this.ListenUI(true);
    }

    protected override void OnHide(UISwitchEvent e)
    {
        // Also drops the gold listener, so a ChestPanel that is still open cannot roll this hidden
        // panel's text.
        this.ListenUI(false);
        this.ListenGold(false);
    }

    private void ListenUI(bool isOn)
    {
        this.mgr.Listen(isOn, UIMgr.Event.UI_SHOW, this.On_UI_SHOW_ev);
        this.mgr.Listen(isOn, UIMgr.Event.UI_HIDE, this.On_UI_HIDE_ev);
    }

    /// <summary>
    /// Gold changes are rolled only while ChestPanel is showing. Everywhere else, the display moves
    /// only through flying coins.
    /// </summary>
    private void On_UI_SHOW_ev(UISwitchEvent e)
    {
        if (e.showUiName == UIName.ChestPanel + "")
        {
            this.ListenGold(true);
        }
    }

    private void On_UI_HIDE_ev(UISwitchEvent e)
    {
        if (e.hideUiName == UIName.ChestPanel + "")
        {
            this.ListenGold(false);
        }
    }

    private void ListenGold(bool isOn)
    {
        Game.Instance.data.gold.Listen(isOn, this.On_gold_VC);
    }

    /// <summary>
    /// nv and ov are the new and old gold values. The roll runs from the old value to the new one,
    /// and curValue jumps to the new one straight away.
    /// </summary>
    public void On_gold_VC(object nv, object ov)
    {
        this.curValue = (Currency)nv;
        this.coinRn.Roll((Currency)ov, this.curValue, 1f, 0.024f);
    }

    /// <summary>
    /// Adds to the display only. The stored gold is assumed to be credited already by the caller,
    /// as ShowCoinAnime does before launching coins.
    /// </summary>
    public void AddValue(Currency value)
    {
        Currency preValue = this.curValue;
        this.curValue = this.curValue + value;
        this.audio.PlaySe(SE.GetCoinUI);
        this.coinRn.Roll(preValue, this.curValue, 1f, 0.024f);
    }

    public void OnWorldCoinGet(Coin coin)
    {
        Vector3 screenPos = this.mgr.World2Screen(coin.transform.position);
        this.CreateUIFlyCoin(coin.value, screenPos, coin.gameObject.name);
    }

    /// <summary>
    /// Puts a pooled coin at lPos (OnWorldCoinGet passes its World2Screen result) and tweens it in
    /// world space to coinAnchor over 1 s. OnMoveEnd then adds value to the display and returns the
    /// coin to the pool.
    /// </summary>
    public void CreateUIFlyCoin(Currency value, Vector3 lPos, string name)
    {
        GameObject coin = this.pool.Get();
        coin.transform.localPosition = lPos;
        coin.gameObject.name = name;

        coin.transform.DOMove(this.coinAnchor.position, 1f).onComplete = ()=>
        {
            this.OnMoveEnd(coin, value, name);
        };
    }

    private void OnMoveEnd(GameObject coin, Currency value, string name)
    {
        this.AddValue(value);
        this.pool.Recycle(coin);
    }

    private void ShowManyCoin(int count, Currency preCoin, Action onCpl)
    {
        // Moves the panel to the top of the sibling order and re-sorts, so the coins draw above
        // whatever panel triggered the burst.
        this.transform.SetAsLastSibling();
        this.mgr.ResortZOrder();
        Game.Instance.ui.SetInputBlock(true);
        for (int i = 0; i < count; i++)
        {
            Timer.SetTimeOut(()=> 
            {
                GameObject coin = this.pool.Get();
                coin.transform.localPosition = Vector3.zero;
                // Picks a random point inside a sphere of radius range and flattens z, which gives
                // a disc. The outward time scales with distance, so every coin moves at the same
                // speed, e.g. a target 130 units away takes 130 / 300 ≈ 0.43 s.
                Vector3 target = UnityEngine.Random.insideUnitSphere * range;
                target.z = 0f;
                float moveDur = target.magnitude / speed;
                Vector3 sourceSc = coin.transform.localScale;
                this.audio.PlaySe(SE.GetCoin);

                var seq = DOTween.Sequence();
                seq.Insert(0, coin.transform.DOLocalMove(target, moveDur));
                seq.Insert(0, coin.transform.DOScale(sourceSc * scale, moveDur));
                // Second phase starts once the coin reaches its burst point. It flies to the
                // anchor for flyTime while scaling back to its original size over moveDur.
                // OnMoveEnd then fires at moveDur + flyTime.
                seq.Insert(moveDur, coin.transform.DOMove(this.coinAnchor.position, flyTime));
                seq.Insert(moveDur, coin.transform.DOScale(sourceSc, moveDur));
                seq.InsertCallback(moveDur + flyTime, ()=>
                {
                    // Each landed coin adds preCoin to the display, so count coins add count *
                    // preCoin, the same total ShowCoinAnime already put into stored gold.
                    this.OnMoveEnd(coin, preCoin, "");
                });
            }, i * interval);
        }

        Timer.SetTimeOut(()=>
        {
            Game.Instance.ui.SetInputBlock(false); onCpl?.Invoke();
        }, count*interval + 0.8666667f + flyTime);
    }

    // 如果 CoinPanel 没有显示，则显示面板，内部调整 gold
    // 如果 CoinPanel 已经显示，则内部调整 gold
    // 如果 CoinPanel 没有显示，回调的时候需要关闭 CoinPanel
    public static void ShowCoinAnime(int count, Currency preCoin, Action onCpl = null)
    {
        // Visibility is read before ShowPanel, because afterwards the panel would always look
        // active. That flag decides whether the panel must hide itself when the burst ends.
        CoinPanel coinPanel = Game.Instance.ui.GetPanel<CoinPanel>(UIName.CoinPanel);
        bool isShowOnCall = coinPanel != null && coinPanel.gameObject.activeSelf;
        Game.Instance.ui.ShowPanel(UIName.CoinPanel);
        if (coinPanel == null)
        {
            coinPanel = Game.Instance.ui.GetPanel<CoinPanel>(UIName.CoinPanel);
        }

        // The full amount is credited up front, so the gold is stored even if no panel exists to
        // animate it.
        Game.Instance.data.gold.Value = Game.Instance.data.gold.Value + count * preCoin;

        if (coinPanel == null)
        {
            // No panel instance could be obtained, so the callback runs at once with no animation.
            onCpl?.Invoke();
        }
        else
        {
            if (isShowOnCall)
            {
                coinPanel.ShowManyCoin(count, preCoin, onCpl);
            }
            else
            {
                // The panel was opened only for this burst, so completion hides it. It hides
                // itself directly, or through HidePanel before onCpl when a callback is given.
                if (onCpl == null)
                {
                    coinPanel.ShowManyCoin(count, preCoin, coinPanel.HideSelf);
                }
                else
                {
                    coinPanel.ShowManyCoin(count, preCoin, ()=>
                    {
                        Game.Instance.ui.HidePanel(UIName.CoinPanel);
                        onCpl?.Invoke();
                    });
                }
            }
        }
    }
}
