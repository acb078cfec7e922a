/*
 * Runs a seven-day sign-in cycle. The static isSign and passDay persist whether today is claimed
 * and which day of the cycle is current. InitData must run once before the panel opens; it
 * subscribes to date changes and catches up when a day has passed. The panel lays out seven day
 * items, frames the current one, and grants its coin or diamond reward once per day. Day 0 is free
 * and later days require a reward video.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class SignInPanel : ScaleUpPanelBase
{


    public static ObservableLSBool isSign;
    public static ObservableLSInt passDay;//0~6
    public SignInItem itemD1;
    public SignInItem itemD7;
    public RectTransform todayFrameRT;
    public UIButton adBtn;
    public GameObject adIcon;
    public SignInConfig[] configs;


    public static void InitData()
    {
        // The guard makes repeat calls no-ops, so the date handler is registered only once.
        if (isSign != null) return;
        isSign = new ObservableLSBool("SignInPanel.isSign", false);
        passDay = new ObservableLSInt("SignInPanel.passDay", 0);

        SingletonMono<Game>.Instance.ec.On(GameEvent.OnDateChange, OnDateChange_ev);

        // This applies one date rollover at startup when the DailySignIn date check reports a
        // passed day.
        if (SingletonMono<Game>.Instance.date.CheckDatePass("DailySignIn"))
        {
            OnDateChange_ev(null);
        }
    }
    static void OnDateChange_ev(object arg)
    {
        // A day that was not claimed does not advance, so the same day is offered again tomorrow.
        if (!isSign.Value)
        {
            return;
        }
        isSign.Value = false;

        int d = passDay.Value;
        // After day 6 is claimed the cycle restarts at day 0 instead of growing to 7.
        if (d == 6)
        {
            passDay.Value = 0;
            return;
        }
        passDay.Value = d + 1;
    }

    SignInItem[] items;
    bool isAd;

    protected override bool isShowBanner => false;
    protected override float maskAlpha => 0.85f;

    protected override void OnInit()
    {
        adBtn.AddClick(On_adBtn_Tap);
        CreateItems();
        InitItems(passDay.Value);
        passDay.OnAndInit(On_passDay_VC);
    }

    void CreateItems()
    {
        // Slots 0 and 6 are the scene's own items; slots 1 to 5 are copies of itemD1 under the
        // same parent.
        items = new SignInItem[7];
        items[0] = itemD1;
        items[6] = itemD7;

        Transform parent = itemD1.transform.parent;
        for (int i = 1; i < 6; i++)
        {
            SignInItem item = GameObject.Instantiate(itemD1);
            item.transform.SetParent(parent, false);
            items[i] = item;
        }
    }

    void InitItems(int passDay)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Items show day numbers 1 to 7 and mark days before passDay as done; configs needs at
            // least seven entries.
            items[i].Set(configs[i], i + 1, i < passDay);
        }
        if (isSign.Value)
        {
            items[passDay].SetReward(true);
        }
    }

    void On_passDay_VC(int nv, int ov)
    {
        todayFrameRT.SetParent(items[nv].transform);
        Util.RT.Set(todayFrameRT, 0, 0, 1, 1, 0, 0, 10, 10, 0.5f, 0.5f);

        // Any day other than the first needs a video to claim. When the cycle wraps to day 0,
        // every reward mark is cleared.
        isAd = nv != 0;
        adIcon.SetActive(isAd);
        if (nv == 0)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetReward(false);
            }
        }
    }

    void On_adBtn_Tap()
    {
        // One claim per day: isSign stays true until the next date change clears it.
        if (isSign.Value)
        {
            SingletonMono<Game>.Instance.ui.ShowToase("今天已签到，明天再来哦", 1);
            return;
        }
        if (isAd)
        {
            SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.SignIn, OnReward);
        }
        else
        {
            OnReward();
        }
    }

    void OnReward()
    {
        // Only isSign changes here; passDay advances on the next date change. Config types other
        // than Coin and Diam just mark the item.
        isSign.Value = true;
        SignInItem item =  items[passDay.Value];
        item.SetReward(true);
        Game g = SingletonMono<Game>.Instance;
        switch (item.config.type)
        {
            case SignInConfig.Type.Coin:
                g.AddMegreCoin(item.config.value);
                break;
            case SignInConfig.Type.Diam:
                g.AddDiam((CurrencyNs.Currency)item.config.value);
                break;
        }
    }
}
