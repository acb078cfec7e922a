/*
 * Loading screen driven by a time-based progress bar. OnShow runs Load_Mid over 1 s with resource
 * loading started at 90% of that time. At the end it shows 100% and calls ResLoadCpl. The page is
 * destroyed when hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadPage : UIBase
{
    public Image pcsImg;
    public Text pcsTxt;
    public Transform anime;

    public override bool destoryOnHide => true;
    protected override void OnInit()
    {
        pcsTxt.text = "";
        pcsImg.fillAmount = 0;
    }
    protected override void OnShow(UISwitchEvent e)
    {
        StartCoroutine(Load_Mid(1, 0.9f, SetPcs, OnLoadCpl));
    }
    /// <summary>
    /// Each call picks a load variant from a stored counter 0–5 and then advances it. Any other
    /// value resets to 0 and retries.
    /// </summary>
    void LoadTest()
    {
        var nvLs = new LocalStorageInt("Test_LSI", 0);
        switch (nvLs.Value)
        {
            case 0:
                StartCoroutine(Load_CB(1, SetPcs, OnLoadCpl));
                break;
            case 1:
                StartCoroutine(Load_Mid(1, 0, SetPcs, OnLoadCpl));
                break;
            case 2:
                StartCoroutine(Load_Mid(1, 0.1f, SetPcs, OnLoadCpl));
                break;
            case 3:
                StartCoroutine(Load_Mid(1, 0.33f, SetPcs, OnLoadCpl));
                break;
            case 4:
                StartCoroutine(Load_Mid(1, 0.66f, SetPcs, OnLoadCpl));
                break;
            case 5:
                StartCoroutine(Load_Mid(1, 1, SetPcs, OnLoadCpl));
                break;
            default:
                nvLs.Value = 0;
                LoadTest();
                return;
        }
        nvLs.Value++;
    }

    void SetPcs(float pcs)
    {
        pcsTxt.text = Util.String.ToFix(pcs * 100f, 1) + "%";
        pcsImg.fillAmount = pcs;
    }
    /// <summary>
    /// Count-based overload, used by the async loader.
    /// </summary>
    void SetPcs(int cur, int totle)
    {
        pcsTxt.text = $"{cur}/{totle}";
        pcsImg.fillAmount = cur / (float)totle;
    }

    void LoadAsync()
    {
        ResMgr_Async.LoadAllAsync(SetPcs, OnLoadCpl);
    }
    /// <summary>
    /// LoadAll starts immediately and completion comes only from its callback. Progress is pass /
    /// time. Once pass exceeds time, each frame also reports 0.99 before pass / time, and the loop
    /// never exits on its own.
    /// </summary>
    IEnumerator Load_CB(float time, Action<float> onPcs, Action onCpl)
    {
        float pass = 0;
        float target = time;
        SingletonMono<Game>.Instance.res.LoadAll(onCpl);
        while (true)
        {
            pass += Time.deltaTime;
            if (pass > target && target == time)
            {
                onPcs?.Invoke(0.99f);
                yield return true;
            }
            onPcs?.Invoke(pass / time);
            yield return true;
        }
    }
    /// <summary>
    /// Example with time 1 and loadPoint 0.9: the target is 0.9 s; once passed, LoadAll(null)
    /// starts and the target becomes 1 s. After 1 s the bar shows 1 and onCpl fires. Completion is
    /// timed, not tied to LoadAll finishing.
    /// </summary>
    IEnumerator Load_Mid(float time, float loadPoint, Action<float> onPcs, Action onCpl)
    {
        float pass = 0;
        float target = time * loadPoint;
        while (true)
        {
            pass += Time.deltaTime;
            if (pass > target)
            {
                if (target == time)
                {
                    onPcs?.Invoke(1);
                    onCpl?.Invoke();
                    yield break;
                }
                else
                {
                    target = time;
                    SingletonMono<Game>.Instance.res.LoadAll(null);
                }
            }
            onPcs?.Invoke(pass / time);
            yield return true;
        }
    }
    void OnLoadCpl()
    {
        SingletonMono<Game>.Instance.ResLoadCpl();
    }
}
