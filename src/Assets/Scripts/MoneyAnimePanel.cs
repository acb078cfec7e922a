/*
 * Animates coins flying to coinAnchor using pooled coin objects. Each arriving coin adds its value
 * to curValue, plays a sound and returns to the pool. curValue is reloaded from stored gold on
 * every show.
 */
using System;
using DG.Tweening;
using UnityEngine;
using CurrencyNs;
using WDPool;


public class MoneyAnimePanel : UIPanelBase
{
    public Transform coinAnchor;
    public GameObject coinPfb;
    Currency curValue;

    GameObjectPool pool;
    AudioMgr audio;

    #region ui方法
    protected override bool useMask => false;

    protected override void OnInit()
    {
        audio = SingletonMono<Game>.Instance.audio;
        pool = new GameObjectPool(10, coinPfb, true);
    }
    protected override void OnShow(UISwitchEvent e)
    {
        curValue = SingletonMono<Game>.Instance.data.gold.Value;
    }

    #endregion


    #region 面板方法


    const float range = 260f;
    const float speed = 300f;
    const float scale = 2f;
    const float flyTime = 0.7f;
    const float interval = 0f;

    /// <summary>
    /// 加钱
    /// </summary>
    public void AddValue(Currency value)
    {
        curValue += value;
        audio.PlaySe(SE.GetCoinUI);
    }

    public void OnWorldCoinGet(Coin coin){
        // The screen point from mgr is used directly as the coin's local position.
        Vector3 lPos = mgr.World2Screen(coin.transform.position) ;
        CreateUIFlyCoin(coin.value, lPos, coin.gameObject.name);
    }
    public void CreateUIFlyCoin(Currency value, Vector3 lPos, string name)
    {
        GameObject coin = pool.Get();
        coin.transform.localPosition = lPos;
        coin.gameObject.name = name;
        // A one-second flight. On arrival the value is added and the coin is recycled.
        coin.transform.DOMove(coinAnchor.position, 1f).onComplete = () =>
        {
            OnMoveEnd(coin, value, name);
        };
    }

    void OnMoveEnd(GameObject coin, Currency value, string name)
    {
        AddValue(value);
        pool.Recycle(coin);
    }

    /// <summary>
    /// Brings the panel to the front and blocks input, then spawns count coins. Each bursts to a
    /// random XY point within range while scaling up, then flies to the anchor in flyTime. Each
    /// coin adds preCoin on arrival. Burst time is distance/speed, at most 260/300 ≈ 0.87 s. With
    /// interval 0, all coins start on the same tick.
    /// </summary>
    void ShowManyCoin(int count, Currency preCoin, Action onCpl)
    {
        this.transform.SetAsLastSibling();
        mgr.ResortZOrder();
        SingletonMono<Game>.Instance.ui.SetInputBlock(true);
        for (int i = 0; i < count; i++)
        {
            Timer.SetTimeOut(() =>
            {
                GameObject coin = pool.Get();
				coin.transform.localPosition = Vector3.zero;
                Vector3 pos = UnityEngine.Random.insideUnitSphere * range;
                pos.z = 0;
                float randTime = Vector3.Magnitude(pos) / speed;

                Vector3 sourceScale = coin.transform.localScale;
                audio.PlaySe(SE.GetCoin);

                Sequence seq = DOTween.Sequence();
                seq.Insert(0, coin.transform.DOLocalMove(pos, randTime));
                seq.Insert(0, coin.transform.DOScale(sourceScale * scale, randTime));
                seq.Insert(randTime, coin.transform.DOMove(coinAnchor.position, flyTime));
                seq.Insert(randTime, coin.transform.DOScale(sourceScale, randTime));
                seq.InsertCallback(randTime + flyTime, () =>
                {
                    OnMoveEnd(coin, preCoin, "") ;
                });
            }
            , i * interval);
        }
        // Unblocks after count·interval + range/speed + flyTime, about 0 + 0.87 + 0.7 ≈ 1.57 s,
        // the longest possible burst plus flight.
        Timer.SetTimeOut(() =>
        {
            SingletonMono<Game>.Instance.ui.SetInputBlock(false);
            onCpl();
        }, count * interval + (range/speed) + flyTime);//seq duration + full world random time
    }


    #endregion
}
