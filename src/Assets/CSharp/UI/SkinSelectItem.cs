/*
 * Base for a selectable skin cell that shows a colored or gray model depending on its lock state.
 * Init stores the config and both prefabs and builds the first model. OnUpdate then compares the
 * subclass's current lock state with the cached isLock and rebuilds the model only when it
 * changed. Highlighting scales the cell and starts or stops the subclass's animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public abstract class SkinSelectItem : MonoBehaviour
{
    public RectTransform meshRoot;
    public Transform lockRoot;
    public Text unlockTxt;
    public string cfgName { get => cfg.name; }
    public bool isLock; //数据同步
    public int index;
    protected bool isSelecting;
    protected SkinJO cfg;
    protected GameObject mesh;
    protected GameObject colorPfb, grayPfb;
    protected Animator anmn;
    protected Tweener t;
    public void OnUpdate()
    {
        OnUpdate(GetNowIsLock());
    }
    /// <summary>
    /// A cell that is selected, unchanged and unlocked replays Play(true); a cell whose lock state
    /// changed gets a fresh model instead.
    /// </summary>
    protected virtual void OnUpdate(bool nowIsLock)
    {
        bool changed = nowIsLock != isLock;
        bool isHighType = isSelecting && !changed && !nowIsLock;

        if (changed)
        {
            SetIsLock(nowIsLock);
        }
        if (isHighType)
        {
            Play(true);
        }
    }
    public virtual void Init(int index, SkinJO config, GameObject colorPfb, GameObject grayPfb)
    {
        this.index = index;
        cfg = config;
        this.colorPfb = colorPfb;
        this.grayPfb = grayPfb;
        SetIsLock(GetNowIsLock());
    }
    /// <summary>
    /// Destroys the previous model before creating the gray or colored one, moves it to the 3D UI
    /// layer when that renderer exists, and caches its Animator for Play.
    /// </summary>
    protected virtual void SetIsLock(bool isLock)
    {
        this.isLock = isLock;
        lockRoot.gameObject.SetActive(isLock);
        if (mesh != null)
        {
            Destroy(mesh);
        }
        mesh = ResMgr.Instantiate(isLock ? grayPfb : colorPfb);
        SingletonMono<Game>.Instance.ui3d?.SetLayerAllChild(mesh);
        Util.SetParent001(mesh.transform, meshRoot);
        anmn = mesh.GetComponent<Animator>();
    }
    protected abstract bool GetNowIsLock();
    /// <summary>
    /// Kills a running scale tween so two never overlap, then scales to 1.2 when selected or to 1
    /// otherwise over 0.2 s.
    /// </summary>
    public virtual void HighLight(bool isOn)
    {
        isSelecting = isOn;
        if (t != null && !t.IsComplete())
        {
            t.Kill();
        }
        t = transform.DOScale(Vector3.one * (isOn ? 1.2f : 1f), 0.2f);
        Play(isOn);
    }
    public virtual void HighLightQuick(bool isOn)
    {
        isSelecting = isOn;
        if (t != null && !t.IsComplete())
        {
            t.Kill();
        }
        transform.localScale = Vector3.one * (isOn ? 1.2f : 1f);
        Play(isOn);
    }
    protected abstract void Play(bool isOn);
}
