/*
 * Two-tab list of missions and achievements, each a scroll view built once in OnInit by copying a
 * prefab row per model item. InitItems hides the prefab and scrolls to the first row awaiting its
 * reward. On each show, missions are refreshed and the tab with pending rewards is selected,
 * checking missions first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Achieve;
using Achieve.Models;

public class MissionPanel : UIPanelBase
{
    public MissionItem missionItem;
    public AchieveItem achieveItem;

    public UIButton hideBtn;
    public Toggle missionTgl;
    public Toggle achieveTgl;
    public ScrollRect missionSR;
    public ScrollRect achieveSR;


    protected override void OnInit()
    {
        hideBtn.AddClick(HideSelf);
        missionTgl.onValueChanged.AddListener(On_missionTgl_VC);
        achieveTgl.onValueChanged.AddListener(On_achieveTgl_VC);

        InitMissionItems();
        InitAchieveItems();

        SetTag(true);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        Game game = SingletonMono<Game>.Instance;

        // If neither list has pending rewards, the tab stays as last selected.
        game.mission.Update();
        if (game.mission.waitingRewardCount.Value > 0)
        {
            SetTag(true);
            return;
        }

        if (game.achieve.waitingRewardCount.Value > 0)
        {
            SetTag(false);
            return;
        }
    }
    void SetTag(bool isMission)
    {
        // Setting isOn can fire the toggle handlers too; they set the same active states.
        missionTgl.isOn = isMission;
        achieveTgl.isOn = !isMission;

        missionSR.gameObject.SetActive(isMission);
        achieveSR.gameObject.SetActive(!isMission);
    }
    void On_missionTgl_VC(bool isOn)
    {
        missionSR.gameObject.SetActive(isOn);
    }
    void On_achieveTgl_VC(bool isOn)
    {
        achieveSR.gameObject.SetActive(isOn);
    }
    void InitMissionItems()
    {
        InitItems<MissionItem>(
            missionSR, missionItem,
            Mission.Models.Item.State.CPLED_NOT_REWARD,
            (onCreate) =>
            {
                foreach (var kv in SingletonMono<Game>.Instance.mission.items)
                {
                    Mission.Models.Item i = kv.Value;
                    // The row's state is passed to onCreate so InitItems can find the first
                    // CPLED_NOT_REWARD row.
                    onCreate(i.state.Value).Set(i);
                }
            }
        );
    }


    void InitAchieveItems()
    {
        InitItems<AchieveItem>(
            achieveSR, achieveItem,
            Achieve.Models.Item.State.CPLED_NOT_REWARD,
            (onCreate) =>
            {
                // itemss maps keys to lists. Every item of every list gets a row, in dictionary
                // order and then list order.
                foreach (var kv in SingletonMono<Game>.Instance.achieve.itemss)
                {
                    List<Achieve.Models.Item> list = kv.Value;
                    for (int j = 0; j < list.Count; j++)
                    {
                        Achieve.Models.Item i = list[j];
                        onCreate(i.state.Value).Set(i);
                    }
                }
            }
        );
    }
    /// <summary>
    /// onForeachCreate walks the models and calls the supplied factory once per row. fstIndex ends
    /// as the row count minus one, and fstReward as the first row in targetState.
    /// </summary>
    void InitItems<T>(ScrollRect sr, T pfb, int targetState, Action<Func<int, T>> onForeachCreate) where T : MonoBehaviour
    {
        RectTransform root = sr.content;
        int fstIndex = -1;
        int fstReward = -1;

        onForeachCreate(
            (state) =>
            {
                int index = ++fstIndex;
                T item = Instantiate<T>(pfb);

                item.transform.SetParent(root, false);

                if (fstReward == -1 && state == targetState)
                {
                    fstReward = index;
                }
                return item;
            }
        );
        // The prefab is hidden only after all copies are made from it.
        pfb.gameObject.SetActive(false);

        if (fstReward == -1)
            return;

        // A y of 1 is the top and 0 the bottom. With 5 rows (fstIndex 4) and the first reward at
        // row 1, y = 3/4 = 0.75. Max(1, …) keeps a single row from dividing by zero.
        sr.normalizedPosition = new Vector2(0, (fstIndex - fstReward) / (float)Mathf.Max(1, fstIndex));
    }
}
