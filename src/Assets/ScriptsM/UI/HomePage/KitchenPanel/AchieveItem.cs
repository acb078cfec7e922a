/*
 * Shows one achievement row bound to an Achieve.Models.Item. Set stores the model, subscribes to
 * its cur and state values through OnAndInit, fills the description and prints the reward text.
 * The cur handler redraws the progress text and bar, and the state handler relabels and tints the
 * button. A tap checks the current state: only full pays out, as coin or diamond parsed from
 * cfg.reward, and then writes recieved back into state, which the state subscription turns into
 * the greyed claimed look.
 */
using UnityEngine;
using UnityEngine.UI;
using Achieve.Models;
using Achieve;
using CurrencyNs;

public class AchieveItem : MonoBehaviour
{
    public Text infoTxt;
    public Text bonueTxt;
    public Image pcsImg;
    public Text pcsTxt;


    public UIButton rewardBtn;
    public Text btnTxt;

    /// <summary>
    /// Every handler reads cfg and the observables through this field, so Set must run before any
    /// tap or value change.
    /// </summary>
    Item model;
    public void Set(Achieve.Models.Item model)
    {
        this.rewardBtn.AddClick(OnBtnTap);

        this.model = model;
        model.cur.OnAndInit(On_item_cur_VC);
        model.state.OnAndInit(On_item_state_VC);

        SetInfo();
        // Shown as the raw config string; OnReward parses the same string with Currency.Parse when
        // the reward is claimed.
        bonueTxt.text = model.cfg.reward;
    }
    private void On_item_cur_VC(int nv, int ov)
    {
        SetPcs(nv, model.cfg.target);
    }
    private void On_item_state_VC(int nv, int ov)
    {
        // The stored int is cast to ItemState; a value outside the three cases leaves the label
        // and color as they were.
        switch ((ItemState)nv)
        {
            case ItemState.unfull:
                btnTxt.text = "未完成";
                rewardBtn.image.color = Color.gray;
                break;
            case ItemState.full:
                btnTxt.text = "领取";
                rewardBtn.image.color = Color.white;
                break;
            case ItemState.recieved:
                btnTxt.text = "已领取";
                rewardBtn.image.color = Color.gray;
                break;
        }
    }

    void OnReward()
    {
        var type = model.cfg.rewardType;
        switch (type)
        {
            case RewardType.Coin:
                var coin = Currency.Parse(model.cfg.reward);
                Game.IN.AddCoin(coin);
                break;
            case RewardType.Diam:
                var diam = Currency.Parse(model.cfg.reward);
                Game.IN.AddDiam(diam);
                break;
        }
        // Writing recieved fires the state subscription, which relabels and greys the button. A
        // rewardType other than Coin or Diam pays nothing but is still marked received.
        model.state.Value = (int)ItemState.recieved;
    }

    private void OnBtnTap()
    {
        // Only the full state pays. After claiming, the state is recieved, so a second tap shows a
        // toast instead of paying again.
        var state = (ItemState)model.state.Value;
        switch (state)
        {
            case ItemState.unfull:
                Game.IN.ui.ShowToase("任务还未完成哦", 1);
                break;
            case ItemState.full:
                OnReward();
                break;
            case ItemState.recieved:
                Game.IN.ui.ShowToase("已经领取", 1);
                break;
        }
    }

    private void SetInfo()
    {
        // Example: info "Get #0 with #1", target 50, condition 3 gives "Get 50 with 3".
        var info = model.cfg.info.Replace("#0", $"{model.cfg.target}");
        info = info.Replace("#1", $"{model.cfg.condition}");
        infoTxt.text = info;
    }
    private void SetPcs(int cur, int target)
    {
        pcsTxt.text = $"{cur}/{target}";
        // Example: cur 3, target 10 gives "3/10" and a bar at 0.3. Image clamps fillAmount to
        // 0..1, so progress past the target shows a full bar while the text reads, say, "12/10".
        pcsImg.fillAmount = cur / (float)target;
    }


}
