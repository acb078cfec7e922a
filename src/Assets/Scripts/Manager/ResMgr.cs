/*
 * Loads game assets synchronously from Resources into public fields and dictionaries that other
 * code reads, and offers static loading helpers. LoadAll runs the UI, skin, stage and audio stages
 * in that order, then EndRankItem.LoadRes, then the optional completion callback. Each stage
 * returns at once if its first field is already set, so a repeated call does no reloading. The
 * static LoadDict overloads build a dictionary keyed by a value taken from each config entry and
 * load basePath plus that key, while LoadDir does this one asset at a time as a coroutine.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResMgr {
    // skin
    public Dictionary<string, GameObject> boatSkinPfb;
    public Dictionary<string, GameObject> humanSkinPfb;
    public Dictionary<string, GameObject> humanBigSkinPfb;
    // UI
    public Dictionary<int, Sprite> lvIconDict;
    public Dictionary<string, Sprite> avatarDict;
    /// Audio
    /// key:name
    public JsDict<AudioClip> audioClips;
    /// stage
    // player
    public GameObject playerPfb;
    public GameObject enemyPfb;
    public GameObject humanPfb;
    // others
    public GameObject wavePfb;
    public GameObject coinSPfb;
    public GameObject coinBPfb;
    public JsDict<GameObject> fxPfbs;
    public JsDict<GameObject> stageItemPfbs;
    public JsDict<GameObject> obstaclePfbs;
    public JsDict<GameObject> boatWidgetItemPfbs;

    /// Method ///
    // Static
    public static T Instantiate<T>(GameObject pfb) where T:MonoBehaviour{
        // Clones pfb and returns its T component, which is null if the clone's root has none; the
        // clone exists either way.
        return GameObject.Instantiate(pfb).GetComponent<T>();
    }
    public static GameObject Instantiate(GameObject pfb){
        return GameObject.Instantiate(pfb);
    }
    // Instance
    public void LoadAll(System.Action onCpl = null) {
        var st = new Timer.Stopwatch("ResMgr");
        LoadUI();
        st.Record("ui");
        LoadSkin();
        st.Record("skin");
        LoadStage();
        st.Record("stage");
        LoadAudio();
        st.Record("audio");
        EndRankItem.LoadRes();
        st.Record("endRank");
        st.Stop(true);
        if (onCpl != null) {
            onCpl();
        }
    }
    /// <summary>
    /// Whether this stage runs depends only on avatarDict: once it is non-null, including when
    /// ResMgr_Async has created it, lvIconDict is left as it is.
    /// </summary>
    public void LoadUI() { if (avatarDict != null) { return; }
        // UI
        avatarDict = LoadDict<Sprite>(Model.human.skinConfig, "Image/Avatar/");
        // Each level config gives path Image/LvIcon/v plus its Level, e.g. Level 3 loads
        // Image/LvIcon/v3 under key 3.
        lvIconDict = LoadDict<Sprite, int, LevelXPJO>(
            "Image/LvIcon/v", Game.Instance.cfg.exp, (LevelXPJO jo)=> jo.Level);
        // Set after the configs, so it replaces any config entry whose Level is -1.
        lvIconDict[-1] = Resources.Load<Sprite>("Image/LvIcon/vmax");
    }
    /// <summary>
    /// Model.OnRes fills the skin data from this manager; the stage is skipped once boatSkinPfb is
    /// set, which ResMgr_Async also does.
    /// </summary>
    public void LoadSkin() { if (boatSkinPfb != null) { return; }
        Model.OnRes(this);
    }
    public void LoadStage() { if (playerPfb != null) { return; }
        // stage
        // Player
        LoadPfb(ref playerPfb , "Prefab/Stage/Boat/Player");
        LoadPfb(ref enemyPfb  , "Prefab/Stage/Boat/Enemy");
        LoadPfb(ref humanPfb  , "Prefab/Stage/Human");
        LoadPfb(ref wavePfb   , "Prefab/Stage/Wave");
        LoadPfb(ref coinSPfb  , "Prefab/Stage/CoinS");
        LoadPfb(ref coinBPfb  , "Prefab/Stage/CoinB");
        // JsDict.CreateFormEnum gets a loader that appends its string argument to the folder path.
        LoadPfbsFormEnum<FX>(
            out fxPfbs, "Prefab/FX/");
        LoadPfbsFormEnum<StageItemType>(
            out stageItemPfbs, "Prefab/Stage/Item/");
        LoadPfbsFormEnum<ObstacleType>(
            out obstaclePfbs, "Prefab/Stage/Obstacle/");
        // others
        LoadPfbsFormEnum<StateItemType_Widget>(
            out boatWidgetItemPfbs, "Prefab/Stage/BoatWidgetItem/");
    }
    public void LoadAudio() { if (audioClips != null) { return; }
        // SE and BGM clips share one dictionary; BGM entries are added after the SE ones, from
        // their own folder.
        audioClips = JsDict<AudioClip>.CreateFormEnum<SE>(
            (string s)=> Resources.Load<AudioClip>("Audio/SE/" + s));
        JsDict<AudioClip>.AddFormEnum<BGM>(audioClips,
            (string s)=> Resources.Load<AudioClip>("Audio/BGM/" + s));
    }

    // load asset
    void LoadPfb(ref GameObject go, string path){
        go = Resources.Load<GameObject>(path);
    }
    void LoadPfbsFormEnum<TEnum>(out JsDict<GameObject> gos, string path) where TEnum : System.Enum{
        gos = JsDict<GameObject>.CreateFormEnum<TEnum>((s)=>{
            return Resources.Load<GameObject>(path + s);
        });
    }

    // static
    // key:	file_name's string
    public static Dictionary<TKey, TRsl> LoadDict<TRsl, TKey, TCfg>(
        string basePath,
        TCfg[] cfgs, System.Func<TCfg, TKey> getKey)
        where TRsl : Object {
        // Null entries are skipped, a repeated key keeps the last asset, and a missing asset is
        // stored as null.
        var rtn = new Dictionary<TKey, TRsl>();
        for (int i = 0; i < cfgs.Length; i++) { var d = cfgs[i];
            if (d == null) { continue; }
            var fn = getKey(d);
            var rsl = Resources.Load<TRsl>(basePath + fn);
            rtn[fn] = rsl;
        }
        return rtn;
    }
    public static Dictionary<TKey, TRsl> LoadDict<TRsl, TKey, TCfg>(
        string basePath,
        List<TCfg> cfgs, System.Func<TCfg, TKey> getKey)
        where TRsl : Object {
        // Same steps as the array overload, over a List.
        var rtn = new Dictionary<TKey, TRsl>();
        for (int i = 0; i < cfgs.Count; i++) { var d = cfgs[i];
            if (d == null) { continue; }
            var fn = getKey(d);
            var rsl = Resources.Load<TRsl>(basePath + fn);
            rtn[fn] = rsl;
        }
        return rtn;
    }
    public static Dictionary<string, T> LoadDict<T>(
        BaseJO[] datas,
        string path) where T : UnityEngine.Object {
        var rtn = new Dictionary<string, T>();
        // Entries are not null-checked here, so every element must be non-null; each key is the
        // entry's name.
        for (int i = 0; i < datas.Length; i++) { var d = datas[i];
            var k = d.name;
            var rsl = Resources.Load<T>(path + k);
            rtn[k] = rsl;
        }
        return rtn;
    }
    public static GameObject LoadPfb(string path) {
        return Resources.Load<GameObject>(path);
    }
    public static System.Collections.IEnumerator LoadDir<T>(
        IEnumerable<T> datas,
        System.Func<T, string> onGetName,
        string basePath,
        System.Action<Dictionary<string, T>> onLoaded)
        where T : UnityEngine.Object {
        // Must run as a coroutine: each yield waits for one ResourceRequest, so assets load one
        // after another. The untyped result is cast with as, so an asset of another type is stored
        // as null, and onLoaded runs once after every item.
        var dict = new Dictionary<string, T>();
        foreach (var d in datas) {
            var name = onGetName(d);
            var rsl = Resources.LoadAsync(basePath + name);
            yield return rsl;
            dict[name] = rsl.asset as T;
        }
        onLoaded(dict);
    }
}
