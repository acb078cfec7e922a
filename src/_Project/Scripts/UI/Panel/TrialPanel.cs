/*
 * Offers a random extra human skin as a free trial. On show it picks a skin from humanSkinEx and
 * shows its model spinning and dancing. After the reward video, three stored buffs are set, the
 * current stage context is marked as a trial with that skin, and the map panel opens. Giving up
 * twice makes the static CanShow gate stay closed for a while.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TrialPanel : PoolPanelBase
{
    public UIButton tryBtn, giveupBtn;
    public Transform meshRoot;
    GameObject mesh;
    HumanSkinJO jo;

    protected override float maskAlpha => 0.5f;
    protected override bool isHideByMask => false;

    protected override bool isPlaySeOnShow => true;
    protected override SE showingSe => SE.OpenBounsPanel;

    protected override void OnInit()
    {
        tryBtn.AddClick(On_tryBtn_Tap);
        giveupBtn.AddClick(On_giveupBtn_Tap);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        // The picked skin is kept so the ad callback starts the game with the skin that was shown.
        this.jo = GetRandomTrialSkin();
        LoadMesh("Prefab/Skin/HumanBig/Color/" + jo.name);
    }
    protected override void OnHide(UISwitchEvent e)
    {
        // If the prefab was missing, mesh is never set and this is skipped.
        if (mesh)
        {
            Destroy(mesh);
        }
    }

    void LoadMesh(string meshUrl)
    {
        GameObject p = Resources.Load<GameObject>(meshUrl);
        if (!p)
        {
            return;
        }

        mesh = GameObject.Instantiate(p);
        Util.SetParent001(mesh, meshRoot);
        mgr.SetLayerAllChild(mesh);
        mesh.AddComponent<RotSelfY>().roundPreSecond = 0.2f;

        // Models without an Animator still show, just without dancing.
        mesh.GetComponent<Animator>()?.Play(Human.RandomDanceName);
    }


    static int checkCount;
    static int giveUpCount = 0;
    static int notAskCount;
    public static bool CanShow()
    {
        // notAskCount drops on every call. After two give-ups it is 10, so the next 9 calls return
        // false. The 10th reaches the counter, which then needs to reach an even value of at least
        // 6: calls 1 to 5 fail, 6 passes, 7 fails, 8 passes.
        notAskCount--;
        if (notAskCount > 0)
        {
            return false;
        }
        checkCount++;
        if (checkCount < 5)
        {
            return false;
        }
        if (checkCount % 2 != 0)//出现过的下一场不出现
        {
            return false;
        }
        return true;
    }

    public static HumanSkinJO GetRandomTrialSkin()
    {
        HumanSkinJO[] arr = SingletonMono<Game>.Instance.cfg.humanSkinEx;
        // The upper bound is exclusive, so every entry can be picked; humanSkinEx must not be
        // empty.
        return arr[Random.Range(0, arr.Length)];
    }

    public static void RunGameWithTrial(StageContext ctx, HumanSkinJO jo)
    {
        LSBuff lsBuff = SingletonMono<Game>.Instance.data.lsBuff;
        // The buffs are set on saved data before the map panel opens with the context.
        lsBuff.humanUp.Set();
        lsBuff.itemSpeed.Set();
        lsBuff.itemSuperHit.Set();
        ctx.humanSkin = jo;
        ctx.isTrial = true;

        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MapPanel, ctx);
    }

    void On_tryBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.Trial, On_AdSuccess, "完整观看视频后才能试用套装", "完整观看视频后才能试用套装");
    }
    void On_AdSuccess()
    {
        RunGameWithTrial(SingletonMono<Game>.Instance.GetCurStageContext(), jo);
    }

    void On_giveupBtn_Tap()
    {
        // giveUpCount is static and is reset only here, so the two give-ups need not be back to
        // back.
        giveUpCount++;
        if (giveUpCount>=2)
        {
            checkCount = 0;
            giveUpCount = 0;
            notAskCount = 10;
        }
        SingletonMono<Game>.Instance.vvip.Check(AdSlot.TrialFS);
        HideSelf();
    }
}
