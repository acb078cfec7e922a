/*
 * A row on the end-of-match ranking. LoadRes must run before any Set because Set indexes the
 * static sprite arrays. Set greys the row for dead boats and marks the player's row. Ranks 1 to 3
 * use sprite images, with a crown only if the boat is alive, and other ranks use text.
 */
using UnityEngine;
using UnityEngine.UI;
public class EndRankItem : MonoBehaviour
{
    static Sprite[] crownSps;
    static Sprite[] rankTxtSps;
    public Image bg;
    public Image playerBg;
    public Image rankTxtImg;
    public Text rankTxt;
    public Shadow rankTxtSdo;
    public Image killIcon;

    public Text nameTxt;
    public Text killCountTxt;
    public Image crownImg;
    public static void LoadRes()
    {
        crownSps = Resources.LoadAll<Sprite>("Image/EndRank/Crown");
        rankTxtSps = Resources.LoadAll<Sprite>("Image/EndRank/RankTxt");
    }
    public void Set(Boat boat, int rank)
    {
        bg.color = boat.playState.isDead ? new Color(0.894117648f, 0.894117648f, 0.894117648f) : Color.white;
        playerBg.gameObject.SetActive(boat.data.isPlayer);
        killIcon.gameObject.SetActive(boat.playState.isDead);
        nameTxt.text = boat.data.name;
        killCountTxt.text = "x" + boat.data.killCount;

        // Rank is 1-based. Top ranks index the sprite arrays with rank - 1, so rank 2 uses element
        // 1 in the order Resources.LoadAll returned.
        var inTop = rank <= 3;
        rankTxtImg.gameObject.SetActive(inTop);
        crownImg.gameObject.SetActive(inTop && !boat.playState.isDead);
        rankTxt.gameObject.SetActive(!inTop);
        if (inTop)
        {
            rankTxtImg.sprite = rankTxtSps[rank - 1];
            crownImg.sprite = crownSps[rank - 1];
        }
        else
        {
            // Every rank above 3 uses this text form, e.g. 4 shows "4th".
            rankTxt.text = $"{rank}th";
        }
    }
}
