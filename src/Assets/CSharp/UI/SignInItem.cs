/*
 * One day's cell in a sign-in grid: Set fills the title, amount and icon from the config, and
 * SetReward grays the cell and shows the claimed mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SignInItem : MonoBehaviour
{
    [System.NonSerialized] public SignInConfig config;
    public Image bgImg;
    public Text titleTxt;
    public Image iconImg;
    public Text infoTxt;
    public GameObject rewardIcon;
    public void Set(SignInConfig config, int day, bool isReward)
    {
        this.config = config;
        titleTxt.text = "第" + day + "天";
        infoTxt.text = config.value + "";
        iconImg.sprite = config.icon;
        if (isReward)
        {
            SetReward(true);
        }
        else
        {
            // Unclaimed cells only hide the mark; their colors go back to white only through
            // SetReward(false).
            rewardIcon.SetActive(false);
        }
    }
    public void SetReward(bool isOn)
    {
        bgImg.color = isOn ? Color.gray : Color.white;
        iconImg.color = isOn ? Color.gray : Color.white;
        rewardIcon.SetActive(isOn);
    }
}
