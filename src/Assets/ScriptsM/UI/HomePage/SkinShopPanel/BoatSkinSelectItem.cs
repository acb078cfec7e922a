/*
 * A boat skin cell in the skin shop, built on SkinSelectItem. Init chooses the price display from
 * config.unlockType: 1 shows the coin icon and uses Gold, 2 shows the diamond icon and uses Diam,
 * 3 shows the video view, and 4 hides the lock root entirely. While the skin is locked, the button
 * runs On_Tap. On_Tap either toasts for type 4 or asks Model.UnlockBoatSkin to unlock with the
 * chosen currency. A successful callback refreshes the cell and opens UnlockPanel.
 */
using UnityEngine;
using DG.Tweening;
public class BoatSkinSelectItem : SkinSelectItem
{
    public UIButton btn;
    public GameObject videoView;
    public GameObject moneyView;
    public GameObject coinIcon;
    public GameObject diamIcon;

    /// <summary>
    /// The switch in Init sets this only for unlock types 1 and 2. For types 3 and 4 it keeps its
    /// default value.
    /// </summary>
    CurrencyModel.Type type;
    protected override bool GetNowIsLock()
    {
        // The lock state is read from Model.boat.unlockSkins, keyed by the skin's config name.
        return !Model.boat.unlockSkins[cfg.name];
    }
    public override void Init(int index, SkinJO config, GameObject colorPfb, GameObject grayPfb)
    {
        base.Init(index, config, colorPfb, grayPfb);
        // Type 4 returns before the price text and icons are set, so those views keep their prefab
        // state.
        if (config.unlockType == 4)
        {
            lockRoot.gameObject.SetActive(false);
            return;
        }

        unlockTxt.text = $"{config.unlockValue}";
        switch (config.unlockType)
        {
            case 1:
                type = CurrencyModel.Type.Gold;
                break;
            case 2:
                type = CurrencyModel.Type.Diam;
                break;
        }
        moneyView.SetActive(config.unlockType != 3);
        coinIcon.SetActive(config.unlockType == 1);
        diamIcon.SetActive(config.unlockType == 2);
        videoView.SetActive(config.unlockType == 3);
    }
    protected override void SetIsLock(bool isLock)
    {
        base.SetIsLock(isLock);
        // The tap handler stays attached only while the skin is locked and is removed once it is
        // unlocked.
        if (isLock)
            btn.AddClick(On_Tap);
        else
            btn.RemoveClick(On_Tap);
    }
    private void On_Tap()
    {
        if (cfg.unlockType == 4)
        {
            Game.IN.ui.ShowToase("通过合成可以获取", 1);
            return;
        }
        Model.UnlockBoatSkin(cfg, OnUnlockRsl, type);
    }
    private void OnUnlockRsl(bool canUnlock)
    {
        if (canUnlock)
        {
            OnUpdate();
            Game.IN.ui.ShowPanel(UIName.UnlockPanel, UnlockPanel.VO.C4_Boat(cfg.name));
            Game.IN.ui.ShowToase("获得新皮肤！", 1);
        }
        else
        {
            // A failure with type 3 shows no toast. Other types fill the not-enough message with
            // CurrencyModel.GetName for the chosen currency.
            if (cfg.unlockType != 3)
            {
                var name = CurrencyModel.GetName(type);
                Game.IN.ui.ShowToase($"{name}不足，升级泳池乐园可以获取{name}", 1);
            }
        }
    }
    protected override void Play(bool isOn)
    {
        // Animation requires the boatJumpInHome flag, an assigned Animation and an unlocked skin.
        if (!Config.Game.boatJumpInHome)
            return;
        if (anmn == null)
            return;
        if (isLock)
            return;
        var name = isOn ? Boat.AnimeName.AvatarBack : Boat.AnimeName.AvatarIdle;
        // A single hop back to the local origin with JumpAtk.height, lasting upTime + downTime.
        if (isOn)
            anmn.transform.DOLocalJump(Vector3.zero, Config.JumpAtk.height, 1, Config.JumpAtk.upTime + Config.JumpAtk.downTime);
        anmn.Play(name.ToString());
    }
}
