/*
 * Shows a kill broadcast that floats up, then hides after hideTime, and it gives the player's own
 * kills priority over others. Show picks the text and avatars by whether the killer is the player.
 * It restarts the float tween from the saved start position and replaces any pending hide timer.
 * OnEnd clears the tween, timer and priority flag before hiding.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class KillBroadcastNoticer_1 : MonoBehaviour
{
    public RectTransform rootAnchor;
    public Text YouKillInfoTxt;
    public Text ElseKillInfoTxt;

    /// <summary>
    /// 往上飘 时间
    /// </summary>
    public float upTime = 0.5f;
    /// <summary>
    /// 停在上方时间
    /// </summary>
    public float hideTime = 2f;
    public AvatarItem killerAvatar;
    public AvatarItem beKillAvatar;
    #region 普通变量
    /// <summary>
    /// for Kill
    /// </summary>
    private Tweener tr;
    /// <summary>
    /// -1 means no hide is pending.
    /// </summary>
    private int timer = -1;

    private Vector3 startPos;

    /// <summary>
    /// 防止玩家击杀 其他人击杀 的播报覆盖掉
    /// </summary>
    private bool isShowingForPlayer = false;
    #endregion

    private void Awake() {
        // The parent's starting position is saved so every Show can put it back before tweening
        // again.
        startPos = rootAnchor.parent.localPosition;
    }

    public void Show(PlayerData killer,PlayerData beKill) {
        if (isShowingForPlayer&&!killer.isPlayer) { // 玩家击杀正在播报中 不允许其他 二次播报覆盖
            return;
        }
        if (killer.isPlayer)
        {
            isShowingForPlayer = true;
        }
        YouKillInfoTxt.gameObject.SetActive(killer.isPlayer);
        ElseKillInfoTxt.gameObject.SetActive(!killer.isPlayer);
        killerAvatar.gameObject.SetActive(!killer.isPlayer);
        if (!killer.isPlayer)
        {
            killerAvatar.Set(killer);
        }
        beKillAvatar.Set(beKill);

        gameObject.SetActive(true);

        // Killing the old tween and resetting the position keeps a repeated broadcast from
        // starting mid-flight.
        if (tr!=null)
        {
            tr.Kill();
        }
        rootAnchor.parent.localPosition = startPos;
        tr = UIDoTweenEx.MoveByAnchor(rootAnchor,upTime);
        // An older hide timer is cleared so only the latest Show's hideTime counts.
        if (timer != -1) {
            Timer.ClearTimer(timer);
        }
        timer = Timer.SetTimeOut(OnEnd, hideTime);
    }

    private void OnEnd() {
        tr = null;
        timer = -1;
        // Clearing the flag lets other killers' broadcasts show again.
        isShowingForPlayer = false;
        Reset();
    }

    public void Reset() {
        gameObject.SetActive(false);
    }
}
