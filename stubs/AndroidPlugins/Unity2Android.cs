// Stand-in for the Pangle/CSJ ad plugin com.yw.csjsdklib.Unity2Android (Java): every video plays to its end, banners show nothing.
using UnityEngine;

namespace AndroidPlugins
{
    [JavaClass("com.yw.csjsdklib.Unity2Android")]
    internal class Unity2Android
    {
        // The plugin calls back this GameObject (CSJCtrler.NAME_OF_GO_WITH_ANDRIOD_CB) once a video has been watched.
        const string CALLBACK_GAME_OBJECT = "GameEntry";
        const float VIDEO_SECONDS = 0.5f;

        public void InitCSJSDK(string appId, string gameInfo) { }
        public void ShowBanner(string slotId, int width, int height, int bottom) { }
        public void hideBanner() { }
        public void ShowRewardVideoAd(string slotId) => PlayToEnd(slotId);
        public void ShowFullScrrenVideoAd(string slotId) => PlayToEnd(slotId);

        // The listener (CSJAndroidAdCallBackListener.AdSuccessCallBack) does not read its argument; the slot id is sent.
        static void PlayToEnd(string slotId) => UnityPlayer.UnitySendMessage(CALLBACK_GAME_OBJECT, "AdSuccessCallBack", slotId, VIDEO_SECONDS);
    }
}
