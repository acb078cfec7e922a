/*
 * On start, sets LoadScene as the accept action of an Android callback listener, then calls a
 * static Java method to show the privacy prompt. On acceptance, the scene named jumpSceneName is
 * loaded; errors in either step are logged, not rethrown.
 */
using System;
using UnityEngine;
using WonderSDK.UnionSDK;
using UnityEngine.SceneManagement;

public class UPASceneHandler : MonoBehaviour
{
    public string jumpSceneName = "";
	// Start is called before the first frame update
	void Start()
    {
        AndroidCallBackListenerBase<AndroidCallBackListener>.Create().onAccept = LoadScene;
        try
        {
            AndroidJavaObject jo = new AndroidJavaObject("com.wonder.util.UnionSdkUtils");
            jo.CallStatic("showPrivacy");
        }catch(Exception e)
        {
            Debug.LogError("[UPASceneHandler][AndroidCall][error]" + e);
        }
    }

    private void LoadScene()
    {
        try {
            // LoadSceneMode.Single unloads the scenes currently loaded.
            SceneManager.LoadScene(jumpSceneName, LoadSceneMode.Single);
        }
        catch(Exception e)
        {
            Debug.LogError("[UPASceneHandler][LoadScene]" + jumpSceneName);
            Debug.LogError(e);
        }
    }
}
