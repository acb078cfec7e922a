/*
 * Routes ad requests from game code to the platform layer: banners go straight to PlatformTools,
 * while full-screen and rewarded videos each go through a handler that holds one Context at a
 * time. A video call runs PreCall, OnCall and OnCheck in that order. Those steps build a fresh
 * Context, emit events, start a 45-second timeout, block UI input and ask the platform to show the
 * ad. The platform's result, or the timeout, lands in OnShowEnd, which unmutes audio, unblocks
 * input, runs the success or failure path and disposes the Context, clearing its timers.
 */
using System;

/// <summary>
/// 广告控制器
/// </summary>
public class AdCtrler
{
    private VAD_FS vadfs;
    private VAD_RW vadrw;

    public AdCtrler(UIMgr ui)
    {
        vadrw = new VAD_RW(ui);
        vadfs = new VAD_FS(ui);
    }

    #region ------------------------广告控制逻辑-------------------------
    public void ShowBannerAd(AdSlot slot)
    {
        // slot + "" passes the enum member's name as the platform slot string.
        PlatformTools.ShowBannerAd(slot + "");
    }
    public void HideBannerAd(AdSlot slot)
    {
        PlatformTools.HideAd(ADType.Banner, slot + "");
    }

    public void ShowFullScreenVideo(AdSlot slot)
    {
        vadfs.Show(slot);
    }
    public void ShowFullScreenVideo(AdSlot slot, Action onSuccess)
    {
        vadfs.Show(onSuccess, slot);
    }
    /// <summary>显示激励视频</summary>
    /// <param name="onSuccess">成功回调</param>
    public void ShowRewardVideo(AdSlot slot, Action onSuccess)
    {
        vadrw.Show(onSuccess, "", "", slot);
    }
    /// <summary>显示激励视频</summary>
    /// <param name="onSuccess">成功回调</param>
    /// <param name="toaseMsg">吐司文本；可空</param>
    public void ShowRewardVideo(AdSlot slot, Action onSuccess, string toaseMsg, string notCplMsg)
    {
        vadrw.Show(onSuccess, toaseMsg, notCplMsg, slot);
    }
    /// <summary>显示激励视频</summary>
    /// <param name="onSuccess">成功回调</param>
    /// <param name="toaseMsg">吐司文本；可空</param>
    public void ShowRewardVideo(Action onSuccess, string toaseMsg, string notCplMsg)
    {
        vadrw.Show(onSuccess, toaseMsg, notCplMsg, AdSlot.Unknow);
    }
    #endregion


    #region  -----------------VAD======
    abstract class VADHandler
    {
        protected const float TIME_OUT = 45f;
        /// <summary>
        /// Static, so both handlers share it: ids keep rising across full-screen and rewarded
        /// calls, and starting either kind makes any older Context stale in OnShowEnd.
        /// </summary>
        protected static int lastAdId;
        protected UIMgr ui;
        protected AdCtrler.Context ctx;

        protected abstract ADType adType { get; }

        public VADHandler(UIMgr ui)
        { this.ui = ui; }

        protected void PreCall(Action onSuccess, AdSlot slot)
        {
            // Disposing the previous Context clears its pending timers, so a replaced request's
            // timeout or delayed check cannot fire.
            DisposeCtx();
            ctx = new AdCtrler.Context
            {
                type = adType,
                onSuccess = onSuccess,
                id = ++lastAdId,
                slot = slot
            };
        }
        protected void OnCall()
        {
            Game.Instance.ec.Emit(GameEvent.AdVideoCall, ctx);
            // If the platform gives no result within TIME_OUT seconds, OnTimeOut ends the ad as a
            // failure with ADFailReason.Error.
            ctx.timeoutTimer = Timer.SetTimeOut(OnTimeOut, TIME_OUT);
            ui.SetInputBlock(true);
        }
        protected void OnCheck()
        {
            Game.Instance.ec.Emit(GameEvent.AdVideoCheck, ctx);
            PlatformTools.ShowAd(adType, ctx.slot + "", OnShowEnd, OnShow);
        }
        protected void OnShow()
        {
            Game.Instance.ec.Emit(GameEvent.AdVideoShow, ctx);
            Game.Instance.audio.tempMute = ctx.isMute = true;
        }
        protected void OnShowEnd(ADResult rsl)
        {
            // ctx is null after disposal, so a platform callback arriving after the timeout has
            // already ended the ad is ignored.
            if (ctx == null) return;
            // Audio is restored before the stale check, so even a superseded ad that muted the
            // game unmutes it.
            if (ctx.isMute) Game.Instance.audio.tempMute = false;
            // Example: ad 3 is still pending when ad 4 starts, so lastAdId is 4; ad 3's result
            // only disposes the context and runs no callback.
            if (ctx.id != lastAdId)
            {
                DisposeCtx();
                return;
            }
            ui.SetInputBlock(false);
            ctx.rsl = rsl;
            Game.Instance.ec.Emit(GameEvent.AdVideoRsl, ctx);
            if (rsl.isSuccess) OnShowEnd_Success();
            else OnShowEnd_Fail(rsl.failReason);
            DisposeCtx();
        }
        protected virtual void OnShowEnd_Success()
        {
            ctx.onSuccess?.Invoke();
        }
        protected virtual void OnShowEnd_Fail(ADFailReason reason)
        {
            // The custom not-completed text is used only when the ad was not finished and a text
            // was given; every other failure shows the generic retry toast.
            if (reason == ADFailReason.NotCpl && !string.IsNullOrEmpty(ctx.notCplMsg))
            {
                Game.Instance.ui.ShowToase(ctx.notCplMsg);
            }
            else
            {
                Game.Instance.ui.ShowToase("不能获取视频，稍后再试");
            }
        }
        protected void OnTimeOut()
        {
            OnShowEnd(new ADResult { isSuccess = false, failReason = ADFailReason.Error });
        }
        protected void DisposeCtx()
        {
            if (ctx == null) return;
            ctx.Dispose();
            ctx = null;
        }
    }

    private class VAD_FS : VADHandler
    {
        protected override ADType adType
        { get { return ADType.VideoSkipable; } }

        public VAD_FS(UIMgr ui) : base(ui) { }

        public void Show(AdSlot slot)
        { Show(null, slot); }
        public void Show(Action onSuccess, AdSlot slot)
        {
            PreCall(onSuccess, slot);
            OnCall();
            OnCheck();
        }

        /// <summary>
        /// Full-screen ads treat failure like success, so the caller's callback runs whatever the
        /// outcome.
        /// </summary>
        protected override void OnShowEnd_Fail(ADFailReason reason)
        {
            base.OnShowEnd_Success();
        }
    }
    private class VAD_RW : VADHandler
    {
        protected override ADType adType
        { get { return ADType.Video; } }

        public VAD_RW(UIMgr ui) : base(ui) { }

        public void Show(Action onSuccess, string toaseMsg, string notCplMsg, AdSlot slot)
        {
            PreCall(onSuccess, slot);
            ctx.notCplMsg = notCplMsg;
            OnCall();
            // With a toast, the check waits one second so the message shows first; the delay timer
            // is stored in the Context so disposal cancels it.
            if (string.IsNullOrEmpty(toaseMsg)) OnCheck();
            else
            {
                ui.ShowToase(toaseMsg);
                ctx.delayTimer = Timer.SetTimeOut(OnCheck, 1f);
            }
        }
    }
    #endregion

    public class Context
    {
        public Action onSuccess;
        public string notCplMsg;
        public int id;
        public ADType type;
        public AdSlot slot;

        public ADResult rsl;
        public int delayTimer;
        public int timeoutTimer;

        public bool isMute;
        /// <summary>
        /// Cancels both timers so nothing from this request fires after it ends or is replaced.
        /// </summary>
        public void Dispose()
        {
            Timer.ClearTimeOut(delayTimer);
            Timer.ClearTimeOut(timeoutTimer);
        }
    }
}
