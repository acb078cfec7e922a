/*
 * Runs a daily prize wheel whose shared draw counter resets to 10 on each date change. InitData
 * must run before the panel opens, because OnInit subscribes to the static counter. A tap either
 * spends a free draw or first plays a reward video. A weighted random item is then picked, and the
 * wheel spins two extra turns to it under an input block. When the spin ends, the counter drops by
 * one and the item's prize is granted, with chest prizes trying a free boat before falling back to
 * currency.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LotteryPanel : UnlockPanelBase
{
    public static ObservableLSInt count;

    /// <summary>
    /// call on game start
    /// </summary>
    public static void InitData()
    {
        // Guards against repeat calls, so the date-change handler is never subscribed twice.
        if (count != null) return;
        count = new ObservableLSInt(nameof(LotteryPanel) + ".count", 10);
        SingletonMono<Game>.Instance.ec.On(GameEvent.OnDateChange, OnDateChange_ev);
        // Also resets at start-up when the stored daily date check passes, not only on the live
        // date-change event.
        if (SingletonMono<Game>.Instance.date.CheckDatePass("DailyLottery"))
        {
            OnDateChange_ev(null);
        }
    }


    static void OnDateChange_ev(object arg)
    {
        count.Value = 10;
    }

    public UIButton adBtn;
    public Text infoTxt;
    public Transform itemRoot;
    public GameObject adInfo;
    public GameObject adIcon;

    protected override bool isShowBanner { get { return false; } }
    protected override bool isPlaySeOnShow { get { return false; } }
    private LotteryItem[] items;
    private LotteryItem lotteryRsl;


    protected override void OnInit()
    {
        adBtn.AddClick(On_adBtn_Tap);
        items = itemRoot.GetComponentsInChildren<LotteryItem>();
        count.OnAndInit(On_count_VC);
    }

    private bool isAd;
    private void On_count_VC(int nv, int ov)
    {
        infoTxt.text = "剩余" + nv + "次";
        // Draws at remaining counts 8, 5 and 1 need a reward video; every other draw is free.
        isAd = (nv == 8 || nv == 5 || nv == 1);
        adInfo.SetActive(isAd);
        adIcon.SetActive(isAd);
    }

    private void On_adBtn_Tap()
    {
        if (count.Value == 0)
        {
            SingletonMono<Game>.Instance.ui.ShowToase("抽奖次数已用完，明天再来哦", 1f);
            return;
        }
        if (isAd)
        {
            SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.Lottery, OnAdSuccess);
        }
        else
        {
            OnAdSuccess();
        }
    }

    private void OnAdSuccess()
    {
        lotteryRsl = GetLotteryItem();
        // The root's final angle becomes -itemZ - 720, which brings the chosen item to zero.
        // Example: an item at 90 with the root at 30 adds -840 and ends at -810, that is -90 plus
        // two full turns.
        float rotateToZ = -lotteryRsl.transform.localEulerAngles.z - 720 - itemRoot.localEulerAngles.z;
        //inputBlock
        itemRoot.DOLocalRotate(Vector3.forward * rotateToZ, 2f, RotateMode.LocalAxisAdd).onComplete = OnRotateAnimeEnd;
        SingletonMono<Game>.Instance.ui.SetInputBlock(true, "");
    }

    private void OnRotateAnimeEnd()
    {
        //inputBlock
        SingletonMono<Game>.Instance.ui.SetInputBlock(false, "");
        // The counter drops only after the spin ends, while the input block set in OnAdSuccess is
        // still up until just above.
        count.Value--;
        switch (lotteryRsl.type)
        {
            case LotteryItem.Type.CoinS:
                SingletonMono<Game>.Instance.AddMegreCoin(100);
                break;
            case LotteryItem.Type.CoinM:
                break;
            case LotteryItem.Type.CoinL:
                SingletonMono<Game>.Instance.AddMegreCoin(150);
                break;

            case LotteryItem.Type.DiamS:
                SingletonMono<Game>.Instance.AddDiam(300);
                break;
            case LotteryItem.Type.DiamM:
                break;
            case LotteryItem.Type.DiamL:
                SingletonMono<Game>.Instance.AddDiam(500);
                break;

            case LotteryItem.Type.ChestS:
                if (!AddBoat(5)) SingletonMono<Game>.Instance.AddMegreCoin(350);
                break;
            case LotteryItem.Type.ChestM:
                break;
            case LotteryItem.Type.ChestL:
                if (!AddBoat(3)) SingletonMono<Game>.Instance.AddDiam(500);
                break;
            default:
                break;
        }
    }

    private bool AddBoat(int exSubLv)
    {
        // Boat level is the unlocked level minus the offset, clamped to at least 1. For example,
        // unlocked level 4 with offset 5 gives level 1.
        exSubLv = MegreMode.Mgr.Instance.model.unlockLv.Value - exSubLv;
        if (exSubLv < 1) exSubLv = 1;
        // Only a Free buy result counts as success; any other result makes the caller grant the
        // currency fallback instead.
        var rsl = MegreMode.Mgr.Instance.ctrler.Free(exSubLv).rsl == MegreMode.Crtlers.Crtler.BuyResult.Free;
        if (rsl)
        {
            SingletonMono<Game>.Instance.ui.ShowToase("恭喜获得等级" + exSubLv + "船只", 1f);
            SingletonMono<Game>.Instance.audio.PlaySe(SE.GetReward);
        }
        return rsl;
    }

    private void RandomTest(float count)
    {
        var dict = new Dictionary<LotteryItem.Type, int>();
        string info = "percent:\n";
        for (int i = 0; i < items.Length; i++)
        {
            dict[items[i].type] = 0;
            info += items[i].type + ":" + items[i].percent + "\n";
        }
        for (int i = 0; i < count; i++)
        {
            dict[GetLotteryItem().type]++;
        }
        info += "rsl:\n";
        foreach (var item in dict)
        {
            info += item.Key + ":" + item.Value + ":" + item.Value / count + "\n";
        }
    }

    private void RollTo(float z, Action onCpl)
    {
        z = -z - 720 - itemRoot.localEulerAngles.z;
        //inputBlock
        SingletonMono<Game>.Instance.ui.SetInputBlock(true, "");
        itemRoot.DOLocalRotate(Vector3.forward * z, 2f, RotateMode.LocalAxisAdd).onComplete =
            () =>
            {
                //inputBlock
                SingletonMono<Game>.Instance.ui.SetInputBlock(false, "");
                onCpl();
            };
    }

    private LotteryItem GetLotteryItem()
    {
        // Subtracts each item's percent in child order until the value goes negative, so percents
        // act as weights. With 0.3, 0.5, 0.2 and a roll of 0.65, it gets 0.35 and then -0.15,
        // which picks the second item. If the percents total no more than the roll, it rolls
        // again.
        float randomValue = UnityEngine.Random.Range(0f, 1f);
        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            randomValue -= item.percent;
            if (randomValue < 0f)
            {
                return item;
            }
        }
        return GetLotteryItem();
    }

}
