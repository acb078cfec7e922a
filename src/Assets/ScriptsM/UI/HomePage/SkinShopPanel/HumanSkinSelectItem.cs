/*
 * A human skin cell whose lock state comes from the unlock data stored for the skin's name. Init
 * fetches that data before base.Init, and GetNowIsLock reads it. Play keeps locked cells standing
 * and makes unlocked ones dance while selected.
 */
using UnityEngine;
public class HumanSkinSelectItem : SkinSelectItem
{
    UnlockCtrler.MapData data;
    protected override bool GetNowIsLock()
    {
        return !data.isUnlock;
    }

    public override void Init(int index, SkinJO config, GameObject colorPfb, GameObject grayPfb)
    {
        data = Game.IN.data.unlock.human.datas[config.name];
        // Integer division plus one. With CountPreStage 10, unlockValue 25 gives chapter 3 and
        // unlockValue 9 gives chapter 1.
        var section = data.jo.unlockValue / UnlockCtrler.CountPreStage + 1;
        unlockTxt.text = $"第 {section} 章";

        base.Init(index, config, colorPfb, grayPfb);
    }
    protected override void Play(bool isOn)
    {
        if (anmn == null)
            return;
        string state;
        if (isLock)
        {
            state = Human.BigAnimeState.Stand.ToString();
        }
        else
        {
            if (isOn) state = Human.RandomDanceName;
            else state = Human.BigAnimeState.Stand.ToString();
        }
        anmn.Play(state);
    }
}
