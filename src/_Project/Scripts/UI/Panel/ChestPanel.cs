/*
 * Runs a chest-opening minigame on a grid of nine chests. Each chest costs one stored key, and
 * keys can be refilled by watching a reward video. A tap spends a key at once, flies a copy of the
 * key icon to the chest, and then rolls a weighted prize: gold or one of four buffs. chestOpened
 * and keyCount together drive a small state machine. That state decides which of the key bar, ad
 * button, give-up button and close button is visible.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WDPool;

public class ChestPanel : UIPanelBase
{
    /// <summary>
    /// Set in OnShow and cleared in OnHide, so it is non-null only while the panel is open.
    /// </summary>
    public static ChestPanel Instance;
    public GameObject itemPfb;
    public Transform itemRoot;
    public KeyBar keyBar;
    public UIButton adBtn;
    public UIButton giveUpBtn;
    public UIButton closeBtn;
    public GameObject CoinIcon;
    public GameObject BuffSpeedIcon;
    public GameObject BuffShieldIcon;
    public GameObject BuffSuperHitIcon;
    public GameObject BuffHumanUpIcon;

    private ComponentPoolR<ChestItem> pool;
    /// <summary>
    /// Shared persisted key count from game data. Spending or refilling here changes it for the
    /// whole game.
    /// </summary>
    private LocalStorageBBInt keyCount;
    private Action onHide;

    /// <summary>
    /// Chests opened in the current showing. It is reset in OnShow and capped by CanOpen at 9, the
    /// number of items spawned.
    /// </summary>
    private int chestOpened;
    private State state;

    private enum State { None, HasKey, HasNoKey, AllOpen }

    private Prize[] prizes;
    /// <summary>
    /// ratio is a percentage weight. The five weights total 100, which matches the 0–99 roll in
    /// GetRandomPrize.
    /// </summary>
    public class Prize { public GameObject pfb; public Type type; public int ratio; public enum Type{ CoinIcon, BuffSpeedIcon, BuffShieldIcon, BuffHumanUpIcon, BuffSuperHitIcon } }

    protected override void OnInit()
    {
        this.keyCount = Game.Instance.data.keyCount;
        this.adBtn.AddClick(this.On_adBtn_tap);
        this.giveUpBtn.AddClick(this.HideSelf);
        this.closeBtn.AddClick(this.HideSelf);
        this.keyBar.Init();
        this.pool = new ComponentPoolR<ChestItem>(this.itemPfb, this.itemRoot, true);
        // Array order matters. GetRandomPrize accumulates the weights in this order, and the first
        // entry, the coin, is the fallback.
        this.prizes = new Prize[]{
            new Prize(){ ratio = 60, pfb = this.CoinIcon, type = Prize.Type.CoinIcon },
            new Prize(){ ratio = 10, pfb = this.BuffSpeedIcon, type = Prize.Type.BuffSpeedIcon },
            new Prize(){ ratio = 10, pfb = this.BuffShieldIcon, type = Prize.Type.BuffShieldIcon},
            new Prize(){ ratio = 10, pfb = this.BuffHumanUpIcon, type = Prize.Type.BuffHumanUpIcon},
            new Prize(){ ratio = 10, pfb = this.BuffSuperHitIcon, type = Prize.Type.BuffSuperHitIcon},
        };
    }

    protected override bool isHideByMask { get { return false; } }

    protected override float maskAlpha { get { return 0.6f; } }

    protected override void OnShow(UISwitchEvent e)
    {
        Instance = this;
        // Optional callback passed as show data. OnHide runs it.
        if (e.data != null) this.onHide = (Action)e.data;
        for (int i = 0; i < 9; i++)
        {
            this.pool.Get().Show();
        }
        this.chestOpened = 0;
        // None is never returned by GetState, so this reset forces UpdateState to apply button
        // visibility on every show.
        this.state = State.None;
        this.keyBar.Show();
        this.UpdateState();
    }

    protected override void OnHide(UISwitchEvent e)
    {
        // Items are recycled before onHide runs. Instance is cleared last, so the callback still
        // sees the panel.
        this.pool.RecycleAll();
        this.onHide?.Invoke();
        Instance = null;
    }

    /// <summary>
    /// Checks run in this order: an opened chest ignores the tap, then a panel with no keys or all
    /// chests open shakes the chest and the ad button. Otherwise one key is spent.
    /// </summary>
    public void OnItemTap(ChestItem item)
    {
        if (item.isOpened)
        {
            return;
        }
        if (!this.CanOpen())
        {
            item.Shake();
            this.adBtn.transform.rotation = Quaternion.identity;
            this.adBtn.transform.DOShakeRotation(0.5f, Vector3.forward * 100, 200, 10);
            Game.Instance.audio.PlaySe(SE.ChestShake);
            return;
        }

        GameObject key = this.GetFlyKey();
        // Count, key and opened flag are updated before the flight animation. A second tap during
        // the flight is then ignored, and the key cannot be spent twice.
        this.chestOpened++;
        this.keyCount.Value--;
        item.isOpened = true;
        Game.Instance.audio.PlaySe(SE.UseKey);
        this.FlyKey(key.GetComponent<Image>(), item.transform.position, ()=> 
        {
            Destroy(key);
            this.OpenChest(item);
        });
    }

    private bool CanOpen()
    {
        // Example: with chestOpened 9 any tap is refused, whatever keyCount is. With keyCount 0, a
        // tap is refused even if chests remain.
        return this.chestOpened < 9 && this.keyCount.Value > 0;
    }

    /// <summary>
    /// Clones the key bar's current key and reparents it to this panel, keeping its world position.
    /// The flight then starts exactly where the icon sits. FlyKey's callback destroys the clone.
    /// </summary>
    private GameObject GetFlyKey()
    {
        GameObject key = this.keyBar.GetCurKey().gameObject;
        GameObject newKey = GameObject.Instantiate<GameObject>(key);
        newKey.transform.SetParent(this.transform, true);
        newKey.transform.position = key.transform.position;
        return newKey;
    }
    /// <summary>
    /// Timeline: a 0.3 s hold; then 0.5 s moving to the chest while shrinking to 0.25; then 0.3 s
    /// growing back to 1 while fading out. onEnd fires at 1.1 s. Alpha and scale are reset first
    /// because the clone copies the source key's current look.
    /// </summary>
    private void FlyKey(Image keyImg, Vector3 toPos, TweenCallback onEnd)
    {
        Color color = keyImg.color;
        color.a = 1f;
        keyImg.color = color;
        Transform keyTsf = keyImg.transform;
        keyTsf.localScale = Vector3.one;

        float time = 0f, timeInterval = 0f;
        var seq = DOTween.Sequence();
        timeInterval = 0.3f;
        time += timeInterval; timeInterval = 0.5f;
        seq.Insert(time, keyTsf.DOMove(toPos, timeInterval));
        seq.Insert(time, keyTsf.DOScale(Vector3.one * 0.25f, timeInterval));
        time += timeInterval; timeInterval = 0.3f;
        seq.Insert(time, keyTsf.DOScale(Vector3.one, timeInterval));
        seq.Insert(time, keyImg.DOFade(0f, timeInterval));
        time += timeInterval;
        seq.InsertCallback(time, onEnd);
    }

    /// <summary>
    /// Applies the rolled prize. Gold is credited to stored gold and its amount is written into the
    /// prize icon's text. Buff prizes set the matching buff flag. Then the chest opens with the
    /// prize object and a chestOpen event is sent.
    /// </summary>
    private void OpenChest(ChestItem item)
    {
        Prize prize = this.GetRandomPrize();
        GameObject obj = GameObject.Instantiate<GameObject>(prize.pfb);
        switch (prize.type)
        {
            case Prize.Type.CoinIcon:
                CurrencyNs.Currency value = Game.Instance.data.currency.GetChestOpenGold();
                // Raising stored gold here also triggers CoinPanel's roll, because CoinPanel
                // listens to gold while this panel is shown.
                Game.Instance.data.gold.Value += value;
                Text txt = obj.GetComponentInChildren<Text>();
                if (txt) txt.text = value + "";
                break;
            case Prize.Type.BuffSpeedIcon:
                Game.Instance.data.lsBuff.itemSpeed.Set();
                break;
            case Prize.Type.BuffShieldIcon:
                Game.Instance.data.lsBuff.itemShield.Set();
                break;
            case Prize.Type.BuffHumanUpIcon:
                Game.Instance.data.lsBuff.humanUp.Set();
                break;
            case Prize.Type.BuffSuperHitIcon:
                Game.Instance.data.lsBuff.itemSuperHit.Set();
                break;
        }

        Game.Instance.audio.PlaySe(SE.ChestOpen);
        item.Open(obj);
        UbdaEvents.ev.chestOpen.Send(prize.type);

        // State is re-evaluated only when the last key is gone. The 2 s delay lets the opening
        // play out before the ad and give-up buttons appear.
        if (this.keyCount.Value == 0) Timer.SetTimeOut(this.UpdateState, 2f);
    }

    private void On_adBtn_tap()
    {
        Game.Instance.ad.ShowRewardVideo(AdSlot.ChestKey, this.OnAdSuccess, "完整观看视频后才能领取钥匙", "完整观看视频后才能领取钥匙");
    }

    private void OnAdSuccess()
    {
        // A successful video sets the count to 3 rather than adding 3.
        this.keyCount.Value = 3;
        this.UpdateState();
    }

    private void UpdateState()
    {
        State _state = this.GetState();
        // Visibility is applied only on a real state change. Exactly one state's controls are
        // shown: the key bar for HasKey, the ad and give-up buttons for HasNoKey, the close button
        // for AllOpen.
        if (this.state == _state) return;
        this.state = _state;

        this.keyBar.gameObject.SetActive(this.state == State.HasKey);
        this.adBtn.gameObject.SetActive(this.state == State.HasNoKey);
        this.giveUpBtn.gameObject.SetActive(this.state == State.HasNoKey);
        this.closeBtn.gameObject.SetActive(this.state == State.AllOpen);
    }

    private State GetState()
    {
        // Every chest opened wins over remaining keys, so leftover keys still lead to AllOpen.
        if (this.chestOpened >= 9)
        {
            return State.AllOpen;
        }
        if (this.keyCount.Value > 0)
        {
            return State.HasKey;
        }
        return State.HasNoKey;
    }

    /// <summary>
    /// Cumulative weight pick. Roll 59 stops at the coin (60 &gt; 59). Roll 65 passes the coin (60)
    /// and stops at BuffSpeedIcon (70 &gt; 65). Roll 99 reaches the last buff (100 &gt; 99).
    /// </summary>
    private Prize GetRandomPrize()
    {
        int roll = UnityEngine.Random.Range(0, 100);
        int ratioSum = 0;
        for (int i = 0; i < this.prizes.Length; i++)
        {
            ratioSum += this.prizes[i].ratio;
            if (ratioSum > roll)
            {
                return this.prizes[i];
            }
        }
        // Reached only if the weights total 100 or less and roll is not below the total. With the
        // current weights it is unreachable.
        return this.prizes[0];
    }

    private void OnOpenGold()
    {
    }
}
