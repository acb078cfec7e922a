/*
 * Generic singleton base for the game's main MonoBehaviour. OnInit runs a fixed sequence of
 * virtual init steps, each timed by a stopwatch, and subclasses fill in the steps they need. The
 * base builds the 3D UI manager on the DDOL object, the audio manager and the platform ad and
 * vibrate controllers. It also turns Unity's focus, pause and quit callbacks into events on ec.
 * The sound and vibrate flags change only through the two value-change handlers, which a subclass
 * can hook up in Listen.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class FrameworkFacade<T> : SingletonMono<T> where T : SingletonMono<T>
{
    protected static Camera _uiCamera;
    public static Camera uiCamera => Camera.main;

    #region 一些工具

    /// <summary>
    /// ui is another name for ui3d; Fade and the default ad controller go through it.
    /// </summary>
    public UIMgr ui => ui3d;
    public UIMgr ui3d { get; protected set; }
    public UIMgr ui2d { get; protected set; }
    public AudioMgr audio { get; protected set; }

    #endregion

    public EventCenter<object> ec { get; protected set; } = new EventCenter<object>();
    public BlackBoard bb { get; protected set; } = new BlackBoard();

    public bool isSound { get; protected set; }
    public bool isVibrate { get; protected set; }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnApplicationQuit()
    {
        ec.Emit(GameEvent.OnAppKill);
    }

    protected virtual void OnApplicationPause(bool isPause)
    {
        ec.Emit(isPause ? GameEvent.OnAppPause : GameEvent.OnAppResume);
    }

    protected virtual void OnApplicationFocus(bool isFocus)
    {
        // Focus changes emit the same resume and pause events as OnApplicationPause.
        ec.Emit(isFocus ? GameEvent.OnAppResume : GameEvent.OnAppPause);
    }

    protected override void OnInit()
    {
        var watch = new Timer.Stopwatch("Game");
        // ddol is set first because InitUI and InitAudio add components to it.
        ddol = Singleton<DDOL>.Instance.go;
        watch.Record("ddol");

        // Subclasses override individual steps, while this order stays fixed: config before data,
        // UI before controllers, and platform setup after StartGameWithEndOfInit.
        InitConfig();
        watch.Record("cfg");
        InitData();
        watch.Record("data");
        InitRes();
        watch.Record("res");
        InitUI();
        watch.Record("ui");
        InitInput();
        watch.Record("input");
        InitAudio();
        watch.Record("audio");
        InitCtrlers();
        watch.Record("ctrler");
        StartGameWithEndOfInit();
        watch.Record("endofinit");
        InitPlatform();
        watch.Record("platform");

        // Listening starts only after every init step has finished.
        Listen(true);
        watch.Stop(true);
    }

    protected virtual void InitConfig()
    {
    }

    protected virtual void InitData()
    {
    }

    protected virtual void InitRes()
    {
    }

    protected virtual void InitUI()
    {
        // 主要UI根节点
        ui3d = ddol.AddComponent<UIMgr>();
        // Design resolution is 750×1334; the screen definitions come from Init_GetUIConfig.
        ui3d.Init(new UIMgr.Config
        {
            createCfgs = Init_GetUIConfig(),
            width = 750,
            height = 1334,
            root = ddol.transform,
            is3D = true,
        });
        _uiCamera = ui3d.camera;

        //开启一个 3D点光源
        Util.SetParent001(Object.Instantiate(Resources.Load<GameObject>("Prefab/UI/Part/LightIn3D")), ui3d.camera);
    }

    protected virtual void InitInput()
    {
    }

    protected virtual void InitAudio()
    {
        audio = new AudioMgr();
        var dict = Init_GetAudioClips();
        // The effect source and the music source are given the same clip dictionary.
        audio.Init(new AudioMgr.Config
        {
            seAs = ddol.AddComponent<AudioSource>(),
            bgmAs = ddol.AddComponent<AudioSource>(),
            seClips = dict,
            bgmClips = dict
        });
    }

    protected virtual void InitCtrlers()
    {
    }

    protected virtual void InitPlatform()
    {
        PlatformTools.InitAD(InitPlatformAD());
        PlatformTools.InitVibrate(InitPlatformVibrate());
    }

    protected virtual IADCtrler InitPlatformAD()
    {
        // The default hooks are a fake ad controller built on ui and the Android vibrate
        // controller.
        return new FakeADCtrler(ui);
    }

    protected virtual IVibrateCtrler InitPlatformVibrate()
    {
        return new AndroidVibrateCtrler();
    }


    protected virtual Dictionary<string, UIMgr.CreateConfig> Init_GetUIConfig()
    {
        return new Dictionary<string, UIMgr.CreateConfig>();
    }

    protected virtual Dictionary<string, AudioClip> Init_GetAudioClips()
    {
        return new Dictionary<string, AudioClip>();
    }

    /// <summary>
    /// Each enum name is looked up with Assembly.GetType, so it must be a full type name including
    /// any namespace; names with no matching type are skipped.
    /// </summary>
    protected void GetUITypeWithEnum<E>(Assembly asmb, System.Action<System.Type> onType) where E : System.Enum
    {
        var names = typeof(E).GetEnumNames();
        for (int i = 0; i < names.Length; i++)
        {
            var type = asmb.GetType(names[i]);
            if (type == null)
            {
                continue;
            }

            onType(type);
        }
    }

    protected void CollectUIDict(Dictionary<string, UIMgr.CreateConfig> dict, string path, string name, System.Type type)
    {
        // A later call with the same name overwrites the earlier entry.
        dict[name] = new UIMgr.CreateConfig
        {
            path = path,
            name = name,
            type = type
        };
    }

    protected virtual void StartGameWithEndOfInit()
    {
    }

    protected virtual void Listen(bool isOn)
    {
    }

    protected virtual void On_isSound_VC(object nv, object ov)
    {
        // nv must be a boxed bool; audio is muted whenever sound is off.
        var v = (bool) nv;
        isSound = v;
        audio.mute = !v;
    }

    protected virtual void On_isVibrate_VC(object nv, object ov)
    {
        // Stores the flag on both this object and PlatformTools.
        PlatformTools.isVibrate = isVibrate = (bool) nv;
    }

    #region 一些方法

    protected void LoadScene(string name)
    {
        try
        {
            // Single mode replaces the loaded scenes; an exception is logged through Console.Error
            // rather than passed on.
            UnityEngine.SceneManagement.SceneManager.LoadScene(name, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
        catch (System.Exception e)
        {
            Console.Error(e);
        }
    }

    /// <summary>
    ///     做个过场动画，然后在黑屏中执行的方法
    /// </summary>
    /// <param name="onFade"></param>
    protected void Fade(System.Action onFade)
    {
        // All panels are hidden before onFade runs, so the callback starts with no panels open;
        // 0.25 is passed through to ui.Fade.
        ui.Fade(() =>
        {
            ui.HideAllPanel();
            onFade();
        }, 0.25f);
    }

    #endregion
}
