// Stand-in for the publisher's SDK helper com.wonder.util.UnionSdkUtils (Java): the privacy dialog is accepted at once.
using UnityEngine;

namespace AndroidPlugins
{
    [JavaClass("com.wonder.util.UnionSdkUtils")]
    internal class UnionSdkUtils
    {
        // The Java side calls back AndroidCallBackListener (its GAME_OBJECT_NAME) with the method the project listens on.
        const string CALLBACK_GAME_OBJECT = "UnionSDKCallBack";
        const string ACCEPT_METHOD = "PrivacyAcceptCallBack";

        public static void showPrivacy() => UnityPlayer.UnitySendMessage(CALLBACK_GAME_OBJECT, ACCEPT_METHOD, "YES");
    }
}
