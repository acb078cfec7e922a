/*
 * Connects the merge mini-game manager to the rest of the game. Init restores saved merge state
 * from local storage, loads the manager with it and the game's gold and diamonds, and keeps both
 * currencies mirrored two ways. It also subscribes to manager events for unlocks, purchases, ad
 * purchases and merges, and to app hide, kill and show events. Show and Hide start and stop the
 * manager's controller. On Show, CulTimeCurr pays out earnings for time spent hidden in-app
 * (online) and time with the app backgrounded (offline). Show and Hide both touch flowItem, so
 * SetFlowItem must be called before either.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static MegreMode.Crtlers.Crtler;

public class MegreCtrler
{
    /// <summary>
    /// Maps a level to a boat sprite file name. Index 0 of each table is null, so a level's entry
    /// sits at the array index equal to its lv.
    /// </summary>
    class Lv2SpJo
    {
        public int lv;
        public string name;

        /// <summary>
        /// Ten-level table with the same layout as TestCfgs30.
        /// </summary>
        public static Lv2SpJo[] TestCfgs10 = new[]
        {
            null,
            new Lv2SpJo(){lv = 1, name = "1"},
            new Lv2SpJo(){lv = 2, name = "2"},
            new Lv2SpJo(){lv = 3, name = "3"},
            new Lv2SpJo(){lv = 4, name = "4"},
            new Lv2SpJo(){lv = 5, name = "5"},
            new Lv2SpJo(){lv = 6, name = "6"},
            new Lv2SpJo(){lv = 7, name = "7"},
            new Lv2SpJo(){lv = 8, name = "8"},
            new Lv2SpJo(){lv = 9, name = "9"},
            new Lv2SpJo(){lv = 10, name = "10"},
        };
        /// <summary>
        /// Levels 11–30 reuse the level 1–10 image names with a _2 or _3 suffix. For example, lv 13
        /// loads "3_2".
        /// </summary>
        public static Lv2SpJo[] TestCfgs30 = new[]
        {
            null,

            new Lv2SpJo(){lv = 1, name = "1"},
            new Lv2SpJo(){lv = 2, name = "2"},
            new Lv2SpJo(){lv = 3, name = "3"},
            new Lv2SpJo(){lv = 4, name = "4"},
            new Lv2SpJo(){lv = 5, name = "5"},
            new Lv2SpJo(){lv = 6, name = "6"},
            new Lv2SpJo(){lv = 7, name = "7"},
            new Lv2SpJo(){lv = 8, name = "8"},
            new Lv2SpJo(){lv = 9, name = "9"},
            new Lv2SpJo(){lv = 10, name = "10"},

            new Lv2SpJo(){lv = 11, name = "1_2"},
            new Lv2SpJo(){lv = 12, name = "2_2"},
            new Lv2SpJo(){lv = 13, name = "3_2"},
            new Lv2SpJo(){lv = 14, name = "4_2"},
            new Lv2SpJo(){lv = 15, name = "5_2"},
            new Lv2SpJo(){lv = 16, name = "6_2"},
            new Lv2SpJo(){lv = 17, name = "7_2"},
            new Lv2SpJo(){lv = 18, name = "8_2"},
            new Lv2SpJo(){lv = 19, name = "9_2"},
            new Lv2SpJo(){lv = 20, name = "10_2"},

            new Lv2SpJo(){lv = 21, name = "1_3"},
            new Lv2SpJo(){lv = 22, name = "2_3"},
            new Lv2SpJo(){lv = 23, name = "3_3"},
            new Lv2SpJo(){lv = 24, name = "4_3"},
            new Lv2SpJo(){lv = 25, name = "5_3"},
            new Lv2SpJo(){lv = 26, name = "6_3"},
            new Lv2SpJo(){lv = 27, name = "7_3"},
            new Lv2SpJo(){lv = 28, name = "8_3"},
            new Lv2SpJo(){lv = 29, name = "9_3"},
            new Lv2SpJo(){lv = 30, name = "10_3"},
        };
        /// <summary>
        /// LoadSps reads through this property, so it decides how many sprites are loaded and the
        /// length of Resource.sps.
        /// </summary>
        public static Lv2SpJo[] TestCfgs => TestCfgs30;
    }
    /// <summary>
    /// Persisted merge state. Items default to "1,", the unlock level defaults to 1, and
    /// leaveTimestamp is -1 whenever no app backgrounding is pending.
    /// </summary>
    LocalStorageString itemsLS;
    LocalStorageString buyCountsLS;
    LocalStorageInt unlockLv;
    LocalStorageInt leaveTimestamp;
    MegreMode.Mgr mgr;
    /// <summary>
    /// Two-way links between the game's currency data and the merge model's currency1 (gold) and
    /// currency2 (diamonds).
    /// </summary>
    DataTsf<CurrencyNs.Currency> goldTsf;
    DataTsf<CurrencyNs.Currency> diamTsf;
    MegreMode.Views.FlowItem flowItem;

    public MegreCtrler Init()
    {
        itemsLS = new LocalStorageString("megre-itemsLS", "1,");
        buyCountsLS = new LocalStorageString("megre-buyCountsLS", "");
        unlockLv = new LocalStorageInt("megre-unlockLv", 1);
        leaveTimestamp = new LocalStorageInt("megre-leaveTimestamp", -1);

        // The manager must be loaded before the DataTsf links are built, because they read
        // mgr.model.
        mgr = MegreMode.Mgr.CreateInstance();
        mgr.LoadAndInit(new MegreMode.LS()
        {
            unlockLv = unlockLv.Value,
            currency1 = SingletonMono<Game>.Instance.data.currency.gold.Value,
            currency2 = SingletonMono<Game>.Instance.data.currency.diam.Value,
            itemsLS = itemsLS.Value,
            buyCountsLS = buyCountsLS.Value,
        });
        goldTsf = new DataTsf<CurrencyNs.Currency>(SingletonMono<Game>.Instance.data.currency.gold, mgr.model.currency1);
        diamTsf = new DataTsf<CurrencyNs.Currency>(SingletonMono<Game>.Instance.data.currency.diam, mgr.model.currency2);
        MegreMode.Mgr.Instance.model.unlockLv.On(On_unlockLv_VC);
        MegreMode.Mgr.Instance.ctrler.onBuyRsl += OnBuyResult;
        MegreMode.Mgr.Instance.ctrler.onAdBuy += OnAdBuy;
        MegreMode.Mgr.Instance.ctrler.onPosMegre += OnPosMegre;

        // App kill and app hide share one handler, so both save and record the leave time.
        SingletonMono<Game>.Instance.ec.On(GameEvent.OnAppKill, OnAppHide_ev);
        SingletonMono<Game>.Instance.ec.On(GameEvent.OnAppHide, OnAppHide_ev);
        SingletonMono<Game>.Instance.ec.On(GameEvent.OnAppShow, OnAppShow_ev);

        LoadSps();
        // Consumes a leave timestamp left by a previous session, for example after a kill, and
        // turns it into offline time that the next Show pays out.
        OnAppShow_ev(null);
        return this;
    }
    public void SetFlowItem(MegreMode.Views.FlowItem flowItem)
    {
        this.flowItem = flowItem;
        (flowItem.itemBtn as UIButton).AddClick(On_flowItem_Tap);

        flowItem.flowTime = _Config.flowItemFlowTime;
        flowItem.waitTime = _Config.flowItemWaitTime;
        // With the current config, coef is 25 * 3 = 75.
        flowItem.coef = _Config.flowItemCoef * 3;
    }
    /// <summary>
    /// Allocates one slot per config entry (31 for TestCfgs30). It starts at 1 to skip the null
    /// entry and stores each sprite at its lv, so slot 0 stays null.
    /// </summary>
    void LoadSps()
    {
        var cfgs = Lv2SpJo.TestCfgs;
        var sps = MegreMode.Views.Resource.sps = new Sprite[cfgs.Length];
        for (int i = 1; i < cfgs.Length; i++)
        {
            sps[cfgs[i].lv] = Resources.Load<Sprite>("Image/Unlock/Boat/" + cfgs[i].name);
        }
    }
    /// <summary>
    /// Writes manager state back to storage. Currencies are not written here because DataTsf
    /// already copies every model currency change into the game data.
    /// </summary>
    void Save()
    {
        var ls = mgr.Save();
        unlockLv.Value = ls.unlockLv;
        itemsLS.Value = ls.itemsLS;
        buyCountsLS.Value = ls.buyCountsLS;
    }
    /// <summary>
    /// Second at which Hide ran; -1 while the merge view is shown.
    /// </summary>
    int hideTimestamp = -1;
    public void Hide()
    {
        hideTimestamp = Timestamp.Second;
        MegreMode.Mgr.Instance.ctrler.Stop();
        Save();
        // flowItem must already be set through SetFlowItem.
        flowItem.Hide();
    }
    public void Show()
    {
        MegreMode.Mgr.Instance.ctrler.Start(0.05f);

        CulTimeCurr();
        flowItem.Show();
    }
    /// <summary>
    /// Seconds accumulated since the last payout. Both are reset to 0 at the end of CulTimeCurr.
    /// </summary>
    int onLineTime;
    int offLineTime;
    /// <summary>
    /// Example online payout: hidden for 60 s with totleProfit 10, currency1 rises by 600. Offline
    /// time pays only above 120 s and is capped at 14400 s. It is shown in GetCoinPanel rather than
    /// added here. For 1000 s offline: 0.2 * 1000 / 5 = 40, so the gain is totleProfit * 40.
    /// </summary>
    void CulTimeCurr()
    {
        int curN = Timestamp.Second;
        // Picks up a leave time that OnAppShow_ev has not yet consumed.
        if (leaveTimestamp.Value != -1)
        {
            offLineTime += curN - leaveTimestamp.Value;
            leaveTimestamp.Value = -1;
        }
        if (hideTimestamp != -1)
        {
            onLineTime += curN - hideTimestamp;
            hideTimestamp = -1;
        }

        if (onLineTime > 0)
        {
            var gain = mgr.model.totleProfit.Value * onLineTime;
            mgr.model.currency1.Value += gain;
        }

        if (offLineTime > _Config.minOffLineTIme)
        {
            if (offLineTime > _Config.maxOffLineTIme)
            {
                offLineTime = _Config.maxOffLineTIme;
            }
            var gain = mgr.model.totleProfit.Value * (_Config.offLineCoef * offLineTime / 5);
            SingletonMono<Game>.Instance.ui.ShowPanel(UIName.GetCoinPanel, GetCoinPanel.VO.Show4OffLine(gain));
        }
        onLineTime = 0;
        offLineTime = 0;
    }
    /// <summary>
    /// Every merge event plays the merge sound; the position is not read.
    /// </summary>
    void OnPosMegre(int pos)
    {
        SingletonMono<Game>.Instance.audio.PlaySe(SE.MegreAction);
    }
    /// <summary>
    /// The flow item restarts right away. The coin reward plays only from the ad's success
    /// callback, with 50 and bonus / 50.
    /// </summary>
    void On_flowItem_Tap()
    {
        flowItem.Restart();
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.Unknow, () =>
        {
            CoinPanel.ShowCoinAnime(50, flowItem.bonus / 50);
        });
    }
    /// <summary>
    /// skinConfig is zero-based while levels start at 1, hence nv - 1. The diamond reward is
    /// indexed by nv directly; for example, nv = 3 gives 48.
    /// </summary>
    void On_unlockLv_VC(int nv, int ov)
    {
        var name = Model.boat.skinConfig[nv - 1].name;
        Model.boat.unlockSkins[name] = true;
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.UnlockBoatPanel, UnlockBoatPanel.VO.C4_Boat(name, _Config.unlockBoatDiams[nv]));
    }
    void OnBuyResult(BuyResultInfo info)
    {
        switch (info.rsl)
        {
            case BuyResult.SuccessCurr1:
                SingletonMono<Game>.Instance.audio.PlaySe(SE.BuyBoat);
                int lv = info.lv.lv;
                // Purchases of level 1–2 boats short-circuit before the counter, so only level ≥3
                // gold buys count. Every fifth counted buy offers a free +2 upgrade instead of the
                // toast, for example 5 to 7.
                if (lv < 3 || (++coinBuyCount) % 5 != 0)
                {
                    SingletonMono<Game>.Instance.ui.ShowToase("购买成功");
                    return;
                }
                // No panel and no toast when lv + 2 passes maxLv. The counter has still advanced.
                if (lv + 2 > mgr.model.maxLv)
                {
                    return;
                }
                var sps = MegreMode.Views.Resource.sps;
                SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MegreFreeLvUpPanel, new MegreFreeLvUpPanel.VO()
                {
                    lvF = lv,
                    lvT = lv + 2,
                    boatSpF = sps[lv],
                    boatSpT = sps[lv + 2],
                    onAdSuccess = () =>
                    {
                        // Uses the purchase position and the level captured at purchase time,
                        // applied only after the ad succeeds.
                        mgr.ctrler.ChangeLv(info.pos, lv + 2);
                    },
                });
                break;
            case BuyResult.SuccessCurr2:
                SingletonMono<Game>.Instance.audio.PlaySe(SE.BuyBoat);
                SingletonMono<Game>.Instance.ui.ShowToase("购买成功");
                break;
            case BuyResult.NoPos:
                SingletonMono<Game>.Instance.ui.ShowToase("没有更多位置");
                break;
            case BuyResult.NoCurr1:
                SingletonMono<Game>.Instance.ui.ShowToase("金币不足");
                break;
            case BuyResult.NoCurr2:
                SingletonMono<Game>.Instance.ui.ShowToase("钻石不足");
                break;
            case BuyResult.Error:
                break;
        }
    }
    /// <summary>
    /// Tuning constants. Times are in seconds.
    /// </summary>
    class _Config
    {
        /// <summary>
        /// Indexed by unlock level 0–30. Levels 0 and 1 give nothing. From level 2 the reward is 48
        /// + 50 * (lv - 2), so level 2 gives 48 and level 30 gives 1448.
        /// </summary>
        public static CurrencyNs.Currency[] unlockBoatDiams = new[]
        {
            (CurrencyNs.Currency)0,
            (CurrencyNs.Currency)0,
            (CurrencyNs.Currency)48,
            (CurrencyNs.Currency)98,
            (CurrencyNs.Currency)148,
            (CurrencyNs.Currency)198,
            (CurrencyNs.Currency)248,
            (CurrencyNs.Currency)298,
            (CurrencyNs.Currency)348,
            (CurrencyNs.Currency)398,
            (CurrencyNs.Currency)448,
            (CurrencyNs.Currency)498,
            (CurrencyNs.Currency)548,
            (CurrencyNs.Currency)598,
            (CurrencyNs.Currency)648,
            (CurrencyNs.Currency)698,
            (CurrencyNs.Currency)748,
            (CurrencyNs.Currency)798,
            (CurrencyNs.Currency)848,
            (CurrencyNs.Currency)898,
            (CurrencyNs.Currency)948,
            (CurrencyNs.Currency)998,
            (CurrencyNs.Currency)1048,
            (CurrencyNs.Currency)1098,
            (CurrencyNs.Currency)1148,
            (CurrencyNs.Currency)1198,
            (CurrencyNs.Currency)1248,
            (CurrencyNs.Currency)1298,
            (CurrencyNs.Currency)1348,
            (CurrencyNs.Currency)1398,
            (CurrencyNs.Currency)1448,
        };
        public static int flowItemWaitTime = 30;
        public static int flowItemFlowTime = 40;
        public static int minOffLineTIme = 120;
        public static int maxOffLineTIme = 4 * 3600;
        public static float flowItemCoef = 25;
        public static float offLineCoef = 0.2f;
    }

    /// <summary>
    /// Counts qualifying gold purchases for the every-fifth upgrade offer. It is never saved, so it
    /// restarts at 0 each session.
    /// </summary>
    int coinBuyCount;
    /// <summary>
    /// Closes the shop before the reward video. cb is handed straight to the ad call.
    /// </summary>
    void OnAdBuy(Action cb)
    {
        SingletonMono<Game>.Instance.ui.HidePanel(UIName.MegreShopPanel);
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.MegreBuy, cb, "完整观看视频后才能领取最高级船", "完整观看视频后才能领取最高级船");
    }
    /// <summary>
    /// Moves hideTimestamp forward by the backgrounded span so CulTimeCurr counts that span only as
    /// offline. Example: Hide at 100, background at 200, return at 500: hideTimestamp becomes 400
    /// and offline time 300. Show at 600 then adds 200 s online.
    /// </summary>
    void OnAppShow_ev(object arg)
    {
        if (leaveTimestamp.Value == -1) return;
        if (hideTimestamp != -1) hideTimestamp += Timestamp.Second - leaveTimestamp.Value;
        offLineTime += Timestamp.Second - leaveTimestamp.Value;
        leaveTimestamp.Value = -1;
    }
    /// <summary>
    /// Saves on every hide or kill. Only the first leave is timestamped, so a kill after a hide
    /// keeps the earlier time.
    /// </summary>
    void OnAppHide_ev(object arg)
    {
        Save();
        if (leaveTimestamp.Value != -1) return;
        leaveTimestamp.Value = Timestamp.Second;
    }
}
