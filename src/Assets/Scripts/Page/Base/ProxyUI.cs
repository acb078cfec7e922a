using UnityEngine;

public class ProxyUI<T> : UIBase where T : UIBase
{
    public GameObject realUiPfb;
    public string realUiPfbPath;

    protected T realUI;
    protected override void OnInit()
    {
        base.OnInit();

        // An assigned prefab takes precedence; the path is loaded only when realUiPfb is null.
        var model = Instantiate(realUiPfb == null ? Resources.Load<GameObject>(realUiPfbPath) : realUiPfb);
        realUI = model.GetComponent<T>();
        realUI.Init(typeof(T).Name, mgr);
        Singleton<DDOL>.Instance.SetDDOL(realUI);
    }
    protected override void OnShow(UISwitchEvent e)
    {
        base.OnShow(e);

        realUI.Show(e);
        realUI.gameObject.SetActive(true);
    }
    protected override void OnHide(UISwitchEvent e)
    {
        // The real UI is deactivated before its Hide runs, mirroring OnShow, which activates it
        // after Show.
        realUI.gameObject.SetActive(false);
        realUI.Hide(e);
        base.OnHide(e);
    }
    protected override void OnDelete()
    {
        realUI.Delete();
        Destroy(realUI.gameObject);
        base.OnDelete();
    }
}

public class HomePage2DProxy : ProxyUI<HomePage> { }
