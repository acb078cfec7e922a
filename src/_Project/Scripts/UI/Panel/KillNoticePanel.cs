/*
 * Holds the references for a kill counter and a killer/victim broadcast, and hides both roots when
 * the panel first initialises.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillNoticePanel : UIPanelBase
{
    public RectTransform counterRoot;
    public Image counterBg1;
    public Image counterBg2;
    public Image counterBg3;
    public Text counterTxt; // 击杀计数

    public RectTransform broadcastRoot;
    public AvatarItem killerAvatar;
    public AvatarItem beKillAvatar;

    protected override void OnInit()
    {
        this.counterRoot.gameObject.SetActive(false);
        this.broadcastRoot.gameObject.SetActive(false);
    }
}
