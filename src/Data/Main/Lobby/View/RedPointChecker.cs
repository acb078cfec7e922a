/*
 * Drives the red dots for missions and achievements, the lottery and sign-in. Init hides each dot
 * and creates a SingleTweener keyed by the dot's parent. Show runs the date check, then listens to
 * the sign-in state, the lottery count and both waiting-reward counts. Hide stops listening,
 * disposes every pulse tween and resets the parents' scales. Init must come before Show, because
 * Listen uses missionWRC and achieveWRC.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RedPointChecker : MonoBehaviour
{
    /// <summary>
    /// 任务 成就 
    /// </summary>
    public GameObject mission;
    public GameObject lottery;
    public GameObject signIn;

    Dictionary<Transform, SingleTweener> dict;


    Observable<int> missionWRC;
    Observable<int> achieveWRC;

    public void Init() {
        dict = new Dictionary<Transform, SingleTweener>();
        Init(mission);
        Init(lottery);
        Init(signIn);
        missionWRC = SingletonMono<Game>.Instance.mission.waitingRewardCount;
        achieveWRC = SingletonMono<Game>.Instance.achieve.waitingRewardCount;
    }

    void Init(GameObject rp) {
        rp.SetActive(false);
        // Keyed by the parent, so the pulse scales the dot's parent, not the dot.
        dict[rp.transform.parent] = new SingleTweener();
    }

    public void Hide() {
        Listen(false);
        foreach (var item in dict)
        {
            item.Value.Dispose();
            item.Key.localScale = Vector3.one;
        }
    }

    public void Show() {
        SingletonMono<Game>.Instance.date.CheckDatePass();
        Listen(true);
    }

    void Listen(bool isOn)
    {
        SignInPanel.isSign.ListenAndInit(isOn, On_SignInIsSign_VC);

        LotteryPanel.count.ListenAndInit(isOn, On_LotteryCount_VC);

        missionWRC.ListenAndInit(isOn, On_missionWRC_VC);
        achieveWRC.ListenAndInit(isOn, On_achieveWRC_VC);
    }

    void On_SignInIsSign_VC(bool nv, bool ov) {
        // The sign-in dot shows while the player has not signed in.
        SetRp(!nv, signIn);
    }

    private void On_LotteryCount_VC(int nv, int ov) {
        SetRp(nv > 0, lottery);
    }

    private void On_missionWRC_VC(int nv, int ov) {
        // The mission dot shows when the two counts add up to more than zero, so each handler
        // reads the other count's current value.
        SetMission(nv, achieveWRC.Value);
    }

    private void On_achieveWRC_VC(int nv, int ov) {
        SetMission(missionWRC.Value, nv);
    }

    void SetMission(int mwrc,int awrc
        ) {
        SetRp(mwrc+awrc > 0, mission);
    }

    void SetRp(bool isOn, GameObject rp)
    {
        // Skipped when nothing changes: a hidden dot staying hidden, or a shown dot whose tween is
        // still held. A shown dot whose tweener was freed, e.g. after Hide, goes on so the pulse
        // restarts.
        if (isOn == rp.activeSelf && (!isOn || !dict[rp.transform.parent].isFree))
        {
            return;
        }
        rp.SetActive(isOn);
            
        var root = rp.transform.parent;
        var st = dict[root];
        if (isOn)
        {
            // Yoyo loop scales the parent between 1 and 1.1, 0.5 s each way.
            st.tween = root.DOScale(Vector3.one * 1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            st.Dispose();
        }

        // Scale is reset in both cases so a stopped pulse doesn't leave the parent enlarged.
        root.localScale = Vector3.one;
    }
}
