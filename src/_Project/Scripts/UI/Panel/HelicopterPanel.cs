/*
 * Plays the end-of-stage pickup. A helicopter flies in and hovers, then every human in the
 * player's group jumps into it one at a time while a counter ticks up. The helicopter flies out
 * and the game leaves to the tycoon scene with the count. Each step starts the next through a
 * tween completion or a Timer delay. The three SingleTweener slots hold the helicopter's move,
 * rotate and scale tweens, and the counter and helicopter punches reuse them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelicopterPanel : UIPanelBase
{
    public Text totleTxt;
    public Text addOneTxt;
    public Transform helicopter;
    public Transform moveIn;
    public Transform moveOut;

    public float timeMoveIn = 1f;
    public float stopRange = 0.5f;
    public float stopInterval = 1f;
    public float timeMoveOut = 1f;
    public float jumpInterval = 0.05f;
    public float jumpDuration = 0.5f;

    /// <summary>
    /// Humans that have landed. It is passed to LeaveTo_Tycoon_FromEnd on exit.
    /// </summary>
    private int totleCount;
    private RiseText rt;
    /// <summary>
    /// Temporary transform the humans jump into. HandleCamera creates it and OnHide destroys it.
    /// </summary>
    private Transform target;
    /// <summary>
    /// Queue of humans still to jump. The captain is at the bottom, so it jumps last.
    /// </summary>
    private Stack<Human> hs;
    private SingleTweener mst = new SingleTweener();
    private SingleTweener rst = new SingleTweener();
    private SingleTweener sst = new SingleTweener();

    protected override float maskAlpha { get { return 0f; } }

    protected override bool isHideByMask { get { return false; } }

    protected override void OnInit()
    {
        this.rt = new RiseText(this.addOneTxt, this.jumpDuration, 100f);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        this.totleCount = 0;
        this.totleTxt.text = "";
        this.totleTxt.gameObject.SetActive(false);

        this.MoveIn(this.OnMoveIn);
    }

    private void OnMoveIn()
    {
        this.Stop();
        this.totleTxt.gameObject.SetActive(true);
        this.HandleCamera(Stage.Instance.cameraF);
        // The group stack gets the captain pushed on top. Popping everything into a new stack
        // reverses the order: for humans A, B (B on top) plus captain C, the new stack pops A, B,
        // C.
        Stack<Human> hs = Stage.Instance.player.GetAllHumans();
        hs.Push(Stage.Instance.player.captain);
        this.hs = new Stack<Human>();
        while (hs.Count > 0) this.hs.Push(hs.Pop());

        this.JumpToHelicopter();
    }

    /// <summary>
    /// Removes any RotSelfY from the camera target so it stops spinning. It then places a new point
    /// straight ahead of interCamera at the camera-to-target distance. The humans land there,
    /// centred in view.
    /// </summary>
    private void HandleCamera(Camera_PoolIO cameraF)
    {
        RotSelfY rot_y = cameraF.target.gameObject.GetComponent<RotSelfY>();
        if (rot_y) Destroy(rot_y);
        Transform inter_tsf = cameraF.interCamera.transform;
        float dis = Vector3.Distance(inter_tsf.position, cameraF.target.position);
        this.target = new GameObject("Temp_HelicopterJumpIn").transform;
        Util.SetParent001(this.target, inter_tsf);
        this.target.localPosition = Vector3.forward * dis;
    }

    /// <summary>
    /// Pops one human per call and reschedules itself every jumpInterval, so jumps overlap when
    /// jumpInterval is shorter than jumpDuration. With an empty stack it waits 2 × jumpDuration,
    /// which covers the last jump's landing, before flying out.
    /// </summary>
    private void JumpToHelicopter()
    {
        if (this.hs.Count == 0)
        {
            Timer.SetTimeOut(this.OnAllJumpEnd, this.jumpDuration * 2); // 延时
            return;
        }

        Transform jumping = this.hs.Pop().transform;

        jumping.gameObject.SetActive(true);
        // Parenting to the target lets the jump tween to local zero, so each human lands on the
        // target point.
        jumping.SetParent(this.target);
        jumping.DOLocalJump(Vector3.zero, 5f, 1, this.jumpDuration).SetEase(Ease.Linear); // 移动
        jumping.DOLocalRotate(Vector3.zero, this.jumpDuration); // 旋转
        jumping.DOScale(Vector3.one, this.jumpDuration); // 缩放
        Timer.SetTimeOut(() => { this.OnJumpEnd(jumping); }, this.jumpDuration);
        Timer.SetTimeOut(this.JumpToHelicopter, this.jumpInterval);
    }

    /// <summary>
    /// Landing detaches and hides the human, bumps the counter and punch-scales the text and the
    /// helicopter. The +1 rise text plays on each landing.
    /// </summary>
    private void OnJumpEnd(Transform jumping)
    {
        jumping.SetParent(null);
        jumping.gameObject.SetActive(false);
        this.totleCount++;
        this.totleTxt.text = this.totleCount + "";
        this.rst.tween = this.totleTxt.transform.DOPunchScale(Vector3.one * 0.1f, this.jumpInterval, 10, 1);
        this.sst.tween = this.helicopter.DOPunchScale(Vector3.one * 0.1f, this.jumpInterval, 10, 1);
        Game.Instance.audio.PlaySe(SE.GetCoin);
        this.rt.Show();
    }

    private void OnAllJumpEnd()
    {
        this.addOneTxt.gameObject.SetActive(false);
        this.MoveOut(this.OnMoveOut);
    }

    private void OnMoveOut()
    {
        Game.Instance.LeaveTo_Tycoon_FromEnd(this.totleCount);
    }

    /// <summary>
    /// Snaps the helicopter to moveIn's pose and tweens position, rotation and scale to the
    /// identity pose over timeMoveIn. Only the move tween carries onCpl.
    /// </summary>
    private void MoveIn(TweenCallback onCpl = null)
    {
        this.helicopter.localPosition = this.moveIn.localPosition;
        this.helicopter.localRotation = this.moveIn.localRotation;
        this.helicopter.localScale = this.moveIn.localScale;
        this.mst.tween = this.helicopter.DOLocalMove(Vector3.zero, this.timeMoveIn).OnComplete(onCpl);
        this.rst.tween = this.helicopter.DOLocalRotate(Vector3.zero, this.timeMoveIn);
        this.sst.tween = this.helicopter.DOScale(Vector3.one, this.timeMoveIn);
    }

    /// <summary>
    /// Reverse of MoveIn. It starts from the identity pose and tweens to moveOut's pose over
    /// timeMoveOut.
    /// </summary>
    private void MoveOut(TweenCallback onCpl = null)
    {
        this.helicopter.localPosition = Vector3.zero;
        this.helicopter.localRotation = Quaternion.identity;
        this.helicopter.localScale = Vector3.one;
        this.mst.tween = this.helicopter.DOLocalMove(this.moveOut.localPosition, this.timeMoveOut).OnComplete(onCpl);
        this.rst.tween = this.helicopter.DOLocalRotate(this.moveOut.localEulerAngles, this.timeMoveOut);
        this.sst.tween = this.helicopter.DOScale(this.moveOut.localScale, this.timeMoveOut);
    }

    private void Stop()
    {
        // Replaces the move slot's tween with an endless yo-yo bob of stopRange upward, period
        // stopInterval.
        this.mst.tween = this.helicopter.DOLocalMove(Vector3.up * this.stopRange, this.stopInterval).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Disposes the tween slots and destroys the temporary jump target.
    /// </summary>
    protected override void OnHide(UISwitchEvent e)
    {
        this.mst.Dispose();
        this.rst.Dispose();
        this.sst.Dispose();
        Destroy(this.target.gameObject);
    }
}
