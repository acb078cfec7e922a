/*
 * Shows a killer and victim avatar pair, then hides it after time seconds. Each Show cancels the
 * pending Reset first, so the notice always stays up for the full time from the latest call.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class KillBroadcastNoticer : MonoBehaviour
{
    public AvatarItem killerAvatar;
    public AvatarItem beKillAvatar;

    public void Show(PlayerData killer,PlayerData beKill,float time =2f) {
        killerAvatar.Set(killer);
        beKillAvatar.Set(beKill);
        gameObject.SetActive(true);
        CancelInvoke("Reset");
        Invoke("Reset", time);
    }

    public void Reset() {
        gameObject.SetActive(false);
    }
}
