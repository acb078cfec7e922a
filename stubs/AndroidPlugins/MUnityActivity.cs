// Stand-in for the game's Android activity com.wonder.utils.MUnityActivity (Java): every permission asked for is granted.
using UnityEngine;

namespace AndroidPlugins
{
    [JavaClass("com.wonder.utils.MUnityActivity")]
    internal class MUnityActivity
    {
        // Answers "YES" ("NO" would make CSJCtrler ask again) to the named GameObject and method.
        public void RequestPermission(string gameObjectName, string methodName) => UnityPlayer.UnitySendMessage(gameObjectName, methodName, "YES");
    }
}
