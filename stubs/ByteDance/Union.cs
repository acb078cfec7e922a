// Stand-in for the Pangle/CSJ Unity SDK (ByteDance.Union): there is no SDK here, so every ad load reports an error to its listener.
namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative() => new AdNative();
    }

    public class AdNative
    {
        internal AdNative() { }
        /// <summary>
        /// Both loads call OnError with -1 at once, inside the call. The Pangle SDK loads over the
        /// network and answers later, passing the ad on success.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener) => listener.OnError(-1, "no Pangle SDK: " + adSlot.codeId);
        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener) => listener.OnError(-1, "no Pangle SDK: " + adSlot.codeId);
    }

    public enum AdOrientation { Horizontal }

    public class AdSlot
    {
        internal string codeId;
        internal AdSlot() { }

        public class Builder
        {
            readonly AdSlot m_Slot = new AdSlot();
            public Builder() { }
            public Builder SetCodeId(string codeId) { m_Slot.codeId = codeId; return this; }
            /// <summary>
            /// These setters drop their values here, unlike the SDK builder, which keeps them on
            /// the slot.
            /// </summary>
            public Builder SetUserID(string userId) => this;
            public Builder SetRewardName(string rewardName) => this;
            public Builder SetRewardAmount(int rewardAmount) => this;
            public Builder SetImageAcceptedSize(int width, int height) => this;
            public Builder SetOrientation(AdOrientation orientation) => this;
            public Builder SetSupportDeepLink(bool support) => this;
            public AdSlot Build() => m_Slot;
        }
    }

    public class RewardVideoAd
    {
        internal RewardVideoAd() { }
        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { }
        public void ShowRewardVideoAd() { }
        public void Dispose() { }
    }

    public class FullScreenVideoAd
    {
        internal FullScreenVideoAd() { }
        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { }
        public void ShowFullScreenVideoAd() { }
        public void Dispose() { }
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnSkippedVideo();
    }
}
