/*
 * In-stage HUD with a countdown, an animated top-three ranking, screen locators for every boat
 * except the player's, kill broadcasts and four buff icons. OnInit builds the pools and icons
 * once, and OnShow resets the timer text. The Stage Init event fills the per-boat rank and locator
 * items and shows the guide mask. Tapping the mask enables jumping, starts the stage and runs the
 * countdown; its timeout calls Stage.OnTimesUp and the End event stops it. Boat events re-rank or
 * drop locators, and OnHide returns everything to the pools.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WDPool;

public class PlayPage : UIBase
{
    public static bool Swap2D = false;

    public UIButton maskBtn;
    public RectTransform playGuide;
    public Text timeTxt;
    /// <summary>
    /// Countdown length, used both to draw the full time in OnShow and to start the ticker when the
    /// mask is tapped.
    /// </summary>
    public int stageTime = 90;

    public RankItem rankItemPfb;
    public KillBroadcastNoticer_1 killNoticer;
    public LocateAllItem locateItemPfb;
    public SkillBuffItem speedBi, superHitBi, superWaveBi, shieldBi;

    /// <summary>
    /// Only this many rank items are visible, and rankedBoats never holds more than this many.
    /// </summary>
    const int rankShowCount = 3;

    /// <summary>
    /// Holds the text for each buff type, used by the icons and the toast. InitBuffItem indexes it
    /// directly and throws on a missing type, while ShowItemInfoToase just skips one.
    /// </summary>
    static Dictionary<StageItemType, string> itemInfos = new Dictionary<StageItemType, string>()
    {
        { StageItemType.Speed, "加速：速度x2倍" },
        { StageItemType.SuperHit, "攻击神器，撞飞敌人" },
        { StageItemType.SuperWave, "增加重量，撞飞敌人" },
        { StageItemType.Shield, "无敌保护，不怕攻击" },
    };

    CountDownTicker ticker;
    ComponentPool<RankItem> rankPool;
    ComponentPoolR<LocateAllItem> locatePool;
    Dictionary<StageItemType, SkillBuffItem> buffItems = new Dictionary<StageItemType, SkillBuffItem>();
    /// <summary>
    /// Holds one rank item per boat, the player's included, kept until OnHide even after the boat
    /// dies.
    /// </summary>
    Dictionary<Boat, RankItem> rankItems = new Dictionary<Boat, RankItem>();
    /// <summary>
    /// Holds locators for non-player boats only, and drops an entry when its boat dies.
    /// </summary>
    Dictionary<Boat, LocateAllItem> locateItems = new Dictionary<Boat, LocateAllItem>();
    /// <summary>
    /// The top boats from the previous UpdateRank, in rank order, used to tell new entries from
    /// moves.
    /// </summary>
    List<Boat> rankedBoats = new List<Boat>();
    Player player;

    protected override void OnInit()
    {
        maskBtn.AddClick(On_maskBtn_tap);
        ticker = new CountDownTicker() { onTick = OnTick, onTimeOut = OnTimeOut };
        rankPool = new ComponentPool<RankItem>(rankItemPfb, true);
        locatePool = new ComponentPoolR<LocateAllItem>(locateItemPfb, true);
        LocateAllItem.InitBounds(rectTransform);
        InitBuffItem(StageItemType.Speed, speedBi);
        InitBuffItem(StageItemType.SuperHit, superHitBi);
        InitBuffItem(StageItemType.SuperWave, superWaveBi);
        InitBuffItem(StageItemType.Shield, shieldBi);
    }
    void InitBuffItem(StageItemType type, SkillBuffItem item)
    {
        // The sprite path is built from the enum name, so Speed loads Image/Unlock/Item/Speed.
        item.Init(itemInfos[type], Resources.Load<Sprite>("Image/Unlock/Item/" + type));
        buffItems[type] = item;
    }

    protected override void OnShow(UISwitchEvent e)
    {
        maskBtn.gameObject.SetActive(false);
        playGuide.gameObject.SetActive(false);
        killNoticer.Reset();
        // Sets the seconds without calling Run, so OnTick can draw the full time while the
        // countdown is still stopped.
        ticker.s = stageTime;
        OnTick();
    }

    protected override void OnHide(UISwitchEvent e)
    {
        ticker.Dispose();
        // player is set only by the stage Init event, so the icons are touched only if a stage was
        // set up.
        if (player)
        {
            foreach (var kv in buffItems)
            {
                // Same call as in OnStageInit, but with false as the second argument and the
                // player's current buff state.
                kv.Value.Set(player.playState.stateDict[kv.Key], false);
            }
        }
        player = null;
        rankPool.RecycleAll();
        locatePool.RecycleAll();
        rankItems.Clear();
        locateItems.Clear();
        // Clearing rankedBoats makes every boat count as new on the next stage, so each enters
        // with MoveIn.
        rankedBoats.Clear();
    }

    protected override void ListenOnShowHide(bool isOn)
    {
        // Every subscription is driven by isOn, so an event added here is handled the same way on
        // show and on hide.
        Stage.Listen(isOn, Stage.Event.Init, OnStageInit);
        Stage.Listen(isOn, Stage.Event.Kill, OnStageKill);
        Stage.Listen(isOn, Stage.Event.End, OnStageEnd);
        // Gaining, losing or reviving humans only triggers a re-rank.
        Boat.Listen(isOn, Boat.Event.AddHuman, OnBoatHumanChange);
        Boat.Listen(isOn, Boat.Event.SubHuman, OnBoatHumanChange);
        Boat.Listen(isOn, Boat.Event.Revive, OnBoatHumanChange);
        Boat.Listen(isOn, Boat.Event.Dead, OnBoatDead);
        Boat.Listen(isOn, Boat.Event.ChengeLv, OnBoatLvChange);
    }

    void Update()
    {
        // player is null before stage Init and after hide, which limits this per-frame call to a
        // running stage.
        if (player && Stage.Instance && Stage.Instance.cameraF)
        {
            LocateInItem.CalGlobalOfs(player);
        }
    }

    #region Stage

    void OnStageInit(object arg)
    {
        var stage = Stage.Instance;
        player = stage.player;
        foreach (var boat in stage.boats)
        {
            var ri = rankPool.Get();
            ri.Set(boat.data);
            ri.gameObject.SetActive(false);
            rankItems[boat] = ri;
            // The player gets a rank item but no locator.
            if (boat == player) continue;
            var lai = locatePool.Get();
            lai.Set(boat);
            locateItems[boat] = lai;
        }
        foreach (var kv in buffItems)
        {
            kv.Value.Set(player.playState.stateDict[kv.Key], true);
        }
        UpdateRank();
        maskBtn.gameObject.SetActive(true);
        playGuide.gameObject.SetActive(true);
    }

    void On_maskBtn_tap()
    {
        maskBtn.gameObject.SetActive(false);
        playGuide.gameObject.SetActive(false);
        // Jumping is enabled here and disabled again in OnStageEnd.
        Boat.canJump = true;
        Stage.Instance.StartStage();
        ticker.Run(stageTime);
    }

    void OnTick()
    {
        timeTxt.text = ticker.GetTimeTxt(":");
    }

    void OnTimeOut()
    {
        Stage.Instance.OnTimesUp();
    }

    void OnStageEnd(object arg)
    {
        Boat.canJump = false;
        // Stops the countdown if the stage ends before the time runs out.
        ticker.Dispose();
    }

    void OnStageKill(object arg)
    {
        var e = (Stage.KillEventData)arg;
        killNoticer.Show(e.killer.data, e.beKiller.data);
    }

    public void ShowItemInfoToase(StageItemType type)
    {
        if (itemInfos.TryGetValue(type, out var info))
        {
            SingletonMono<Game>.Instance.ui.ShowToase(info);
        }
    }

    #endregion

    #region Boat

    void OnBoatHumanChange(Boat boat)
    {
        UpdateRank();
    }

    void OnBoatDead(Boat boat)
    {
        // Only the locator is removed; the rank item stays and UpdateRank decides whether it is
        // shown.
        if (locateItems.TryGetValue(boat, out var lai))
        {
            locatePool.Recycle(lai);
            locateItems.Remove(boat);
        }
        UpdateRank();
    }

    void OnBoatLvChange(Boat boat)
    {
        if (locateItems.TryGetValue(boat, out var lai))
        {
            lai.lii.Show(boat);
        }
    }

    /// <summary>
    /// Lays out the top three in the order Stage.GetBoatList_FinalRanked returns and compares them
    /// with the previous top list. A boat new to the top is shown and moves in, and one that
    /// changed place moves. One that kept its place stays, and one that dropped out moves out and
    /// hides. Example: previous [A,B,C], now [B,A,D,C]: B and A MoveTo slots 0 and 1, D moves in at
    /// slot 2, C moves out.
    /// </summary>
    void UpdateRank()
    {
        // Boat events can arrive before stage Init, and with no items there is nothing to lay out.
        if (rankItems.Count == 0) return;
        var boats = Stage.GetBoatList_FinalRanked();
        for (int i = 0; i < boats.Count; i++)
        {
            // Throws if the ranked list holds a boat that OnStageInit did not register.
            var ri = rankItems[boats[i]];
            int oldRank = rankedBoats.IndexOf(boats[i]);
            if (i < rankShowCount)
            {
                ri.Set(boats[i].humanCount);
                ri.Set((i + 1) + "");
                // Slots stack downward by item height, so with a height of 80, slot 2 sits at y =
                // -160.
                var lPos = Vector3.down * i * ri.rt.rect.height;
                if (oldRank == -1)
                {
                    ri.gameObject.SetActive(true);
                    ri.MoveIn(lPos, i);
                }
                else if (oldRank != i)
                {
                    ri.MoveTo(lPos, i);
                }
            }
            else if (oldRank != -1)
            {
                ri.MoveOut(() => ri.gameObject.SetActive(false));
            }
        }
        // Builds a new list of at most three boats, so the next call compares against this call's
        // top three.
        rankedBoats = boats.GetRange(0, Mathf.Min(rankShowCount, boats.Count));
    }

    #endregion
}
