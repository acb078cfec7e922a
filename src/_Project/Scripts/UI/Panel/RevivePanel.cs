/*
 * Shows a revive offer over the stage. On show it builds a slowly spinning boat under meshRoot,
 * dressed from the player's data with its crew and the shield and super-hit effects, and starts a
 * 5-second countdown label. Watching the reward video calls the callback from the show data with
 * true; giving up calls it with false; either way the panel then hides. Hiding disposes the
 * countdown and destroys the built boat. CanShow is a static gate that callers check before
 * opening the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RevivePanel : UIPanelBase
{
    public Text infoTxt, cdTxt;
    public UIButton tryBtn, giveupBtn;
    public Transform meshRoot;
    GameObject tempMesh;
    CountDownTicker cd;
    protected override float maskAlpha => 0.75f;
    protected override bool isHideByMask => false;
    protected override void OnInit()
    {
        infoTxt.text = cdTxt.text = "";
        tryBtn.AddClick(On_tryBtn_Tap);
        giveupBtn.AddClick(On_giveupBtn_Tap);
        cd = new CountDownTicker();
        cd.onTick = OnCdTick;
        cd.onTimeOut = OnCdEnd;
    }

    StageContext ctx;
    HumanSkinJO jo;
    System.Action<bool> callback;
    protected override void OnShow(UISwitchEvent e)
    {
        // If the show data is not an Action<bool>, callback is null and both buttons just hide the
        // panel.
        callback = e.data as System.Action<bool>;
        LoadMeshs(Stage.Instance.player.data);

        cdTxt.gameObject.SetActive(true);
        cd.Run(5);
    }
    protected override void OnHide(UISwitchEvent e)
    {
        // The ticker started in OnShow is disposed here, so a later show starts a fresh 5-second
        // run.
        cd.Dispose();
        if (tempMesh)
        {
            // The effects were parented under the boat by LoadMeshs, so destroying this root also
            // removes them.
            Destroy(tempMesh);
        }
    }


    void LoadMeshs(PlayerData data)
    {
        Transform root = meshRoot;
        tempMesh = LoadMesh("Prefab/Stage/Model/Boat", root);
        BoatModel bm = tempMesh.GetComponent<BoatModel>();
        bm.gameObject.AddComponent<RotSelfY>().roundPreSecond = 0.2f;
        GameObject p = Resources.Load<GameObject>("Prefab/Stage/Model/Human");

         
        // The first human only supplies the skin; startHuman more are added as crew, so startHuman
        // 3 instantiates 4 humans.
        HumanModel hm = GameObject.Instantiate(p).GetComponent<HumanModel>();
        bm.ChangeModelSkin(data, hm);
        for (int i = 0; i < data.startHuman; i++)
        {
            hm = GameObject.Instantiate(p).GetComponent<HumanModel>();
            bm.AddHumanQuick(hm);
        }

        root = bm.transform;
        LoadMesh("Prefab/FX/" + FX.ItemState_Shield, root);
        LoadMesh("Prefab/FX/" + FX.ItemState_SuperHit, root);
        // Runs after every child is attached, so the effects get the panel's layer too.
        mgr.SetLayerAllChild(tempMesh);
    }

    GameObject LoadMesh(string meshUrl, Transform root)
    {
        GameObject p = Resources.Load<GameObject>(meshUrl);
        if (!p)
        {
            return null;
        }

        GameObject go = GameObject.Instantiate(p);
        Util.SetParent001(go, root);
        return go;
    }

    static int checkCount;
    public static bool CanShow()
    {
        if (SingletonMono<Game>.Instance.data.unlock.curValue < 3)
        {
            return false;
        }

        checkCount++;
        if (checkCount % 2 != 0)
        {
            return false;
        }
        return true;
    }

    void OnCdTick()
    {
        cdTxt.text = ""+cd.s;
    }
    void OnCdEnd()
    {
        // Timeout only hides the label; it neither calls the callback nor closes the panel.
        cdTxt.gameObject.SetActive(false);
    }

    void On_tryBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.Revive, On_AdSuccess, "完整观看视频后才能复活+变强", "完整观看视频后才能复活+变强");
    }

    void On_AdSuccess()
    {
        callback?.Invoke(true);
        HideSelf();
    }

    void On_giveupBtn_Tap()
    {
        callback?.Invoke(false);
        HideSelf();
    }
}
