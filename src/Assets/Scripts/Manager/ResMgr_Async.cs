/*
 * Loads startup assets asynchronously, one asset at a time, while reporting progress. LoadAllAsync
 * builds a list of loaders, each bound to a target dictionary on the resource manager or a model,
 * and DirAssetLoaders.LoadAll chains them so each loader's completion starts the next. A
 * DictLoader walks its items with an enumerator, keeps one ResourceRequest in flight, stores each
 * result under its name, reports it and requests the next; after its last item it calls its
 * completion action and clears its fields. Progress arrives as (loaded, total), where total is the
 * sum of all loader counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResMgr_Async {
    public static void LoadAllAsync(
        System.Action<int, int> onPcs,
        System.Action onLoadAll) {
        var res = Game.Instance.res;
        var singleGo = new JsDict<GameObject>();
        // Each Create receives its target field by ref and creates the dictionary if null, so the
        // two audio loaders fill the same res.audioClips, and the default-skin loader adds to the
        // same human color dictionary as the full human color loader.
        var list = new List<IDirAssetLoaders>() {
            // audio
            DirAssetLoaders.Create<AudioClip, JsDict<AudioClip>
                >(ref res.audioClips, "Audio/SE/",
                System.Enum.GetNames(typeof(SE))),
            DirAssetLoaders.Create<AudioClip, JsDict<AudioClip>
                >(ref res.audioClips, "Audio/BGM/",
                System.Enum.GetNames(typeof(BGM)))
            ,
            // UI
            DirAssetLoaders.Create<Sprite, SkinJO, Dictionary<string, Sprite>>
                (ref res.avatarDict, "Image/Avatar/",
                Model.human.skinConfig, (cfg)=> cfg.name),
            // skin
            InitSkinPfb(Model.boat      , true ),
            InitSkinPfb(Model.boat      , false),
            InitSkinPfb(Model.human     , false),
            InitSkinPfb(Model.humanBig  , true ),
            InitSkinPfb(Model.humanBig  , false),
            DirAssetLoaders.Create<GameObject, JsDict<GameObject>
                >(ref Model.human.skinColorPfbs, "Prefab/Skin/" + Model.human.name + "/Color/",
                new string[] { Model.human.defaultSkinName } ),
        };
        {
            // Runs after the list is built, so the skin dictionaries already exist; the manager
            // fields then point at the same dictionaries the loaders are filling.
            res.boatSkinPfb = Model.boat        .skinColorPfbs;
            res.humanSkinPfb = Model.human      .skinColorPfbs;
            res.humanBigSkinPfb = Model.humanBig.skinColorPfbs;
        }
        // The final action runs only after the last loader has finished.
        DirAssetLoaders.LoadAll(list, onPcs,
            ()=> OnLoadAll(singleGo, onLoadAll));
    }
    /// <summary>
    /// Called once, after the last loader; it passes control on to onLoadAll.
    /// </summary>
    public static void OnLoadAll(JsDict<GameObject> singleGo, System.Action onLoadAll) {
        onLoadAll();
    }
    // helper func //
    static IDirAssetLoaders InitSkinPfb(Model model, bool isGray) {
        // isGray picks both subfolder and target: Gray fills skinGrayPfbs, otherwise Color fills
        // skinColorPfbs. For model name M and skin config name A the path is
        // Prefab/Skin/M/Color/A.
        if (isGray) {
            return DirAssetLoaders.Create<GameObject, SkinJO, JsDict<GameObject>>
                (ref model.skinGrayPfbs , "Prefab/Skin/" + model.name + "/Gray/" ,
                model.skinConfig, (cfg)=> cfg.name);
        }
        return DirAssetLoaders.Create<GameObject, SkinJO, JsDict<GameObject>>
            (ref model.skinColorPfbs, "Prefab/Skin/" + model.name + "/Color/" ,
            model.skinConfig, (cfg)=> cfg.name);
    }
    /// <summary>
    /// Chains loaders in the same way as DirAssetLoaders.LoadAll.
    /// </summary>
    static void LoadAll(List<IDirAssetLoaders> list,
        System.Action<int, int> onPcs,
        System.Action onLoadAll) {
        int totle = 0;
        // 当前载入个数
        int loaded = 0;
        System.Action<string> onLoadOne = (s)=> onPcs(++loaded, totle);
        for (int i = list.Count - 1; i >= 0; i--) { var l = list[i];
            totle += l.Count;
            l.OnLoadAll = onLoadAll;
            l.OnLoadOne = onLoadOne;
            onLoadAll = l.Load;
        }
        list[0].Load();
    }
}
// method
public class DirAssetLoaders {
    /// <summary>
    /// Walks the list backwards so each loader's OnLoadAll becomes the next loader's Load and the
    /// last one's becomes onLoadAll; starting list[0] then runs them all in order, so the list must
    /// not be empty. E.g. counts 2, 3 and 1 give a total of 6 and progress 1/6 through 6/6.
    /// </summary>
    public static void LoadAll(
        List<IDirAssetLoaders> list,
        System.Action<int, int> onPcs,
        System.Action onLoadAll) {
        int totle = 0;
        // 当前载入个数
        int loaded = 0;
        // totle is summed fully before the first load starts and the closure reads it, so every
        // report carries the final total.
        System.Action<string> onLoadOne = (s)=> onPcs(++loaded, totle);
        for (int i = list.Count - 1; i >= 0; i--) { var l = list[i];
            totle += l.Count;
            l.OnLoadAll = onLoadAll;
            l.OnLoadOne = onLoadOne;
            onLoadAll = l.Load;
        }
        list[0].Load();
    }

    // helper func //
    static string S2S(string s) { return s; }

    // dic with string //
    public static IDirAssetLoaders Create<TRes,
        TDict>(ref TDict dict,
            string basePath, List<string> datas,
            System.Action onLoadAll = null,
            System.Action<string> onLoadOne = null)
        where TRes : Object
        where TDict : Dictionary<string, TRes>, new() {
        // Writing through ref makes the caller's field refer to the dictionary being filled; an
        // existing dictionary is reused and added to.
        if (dict == null) { dict = new TDict(); }
        // S2S returns each string unchanged, so it is its own name.
        return new DictLoader<TRes, string, TDict>(
            datas.Count, dict, basePath, datas, S2S,
            onLoadAll, onLoadOne);
    }
    public static IDirAssetLoaders Create<TRes,
        TDict>(ref TDict dict,
            string basePath, string[] datas,
            System.Action onLoadAll = null,
            System.Action<string> onLoadOne = null)
        where TRes : Object
        where TDict : Dictionary<string, TRes>, new() {
        if (dict == null) { dict = new TDict(); }
        return new DictLoader<TRes, string, TDict>(
            datas.Length, dict, basePath, datas, S2S,
            onLoadAll, onLoadOne);
    }
    // dic with TData //
    public static IDirAssetLoaders Create<TRes, TData,
        TDict>(ref TDict dict,
            string basePath, List<TData> datas,
            System.Func<TData, string> onGetName,
            System.Action onLoadAll = null,
            System.Action<string> onLoadOne = null)
        where TRes : Object
        where TDict : Dictionary<string, TRes>, new() {
        // Here each item's name comes from onGetName.
        if (dict == null) { dict = new TDict(); }
        return new DictLoader<TRes, TData, TDict>(
            datas.Count, dict, basePath, datas, onGetName,
            onLoadAll, onLoadOne);
    }
    public static IDirAssetLoaders Create<TRes, TData,
        TDict>(ref TDict dict,
            string basePath, TData[] datas,
            System.Func<TData, string> onGetName,
            System.Action onLoadAll = null,
            System.Action<string> onLoadOne = null)
        where TRes : Object
        where TDict : Dictionary<string, TRes>, new() {
        if (dict == null) { dict = new TDict(); }
        return new DictLoader<TRes, TData, TDict>(
            datas.Length, dict, basePath, datas, onGetName,
            onLoadAll, onLoadOne);
    }

    // class //

    class DictLoader<TRes, TData,
        TDict> : IDirAssetLoaders
        where TRes : Object
        where TDict : Dictionary<string, TRes> {
        /// <summary>
        /// Reported as Count for the progress total and set to 0 once loading ends.
        /// </summary>
        int count;
        TDict dict;
        string basePath;
        IEnumerable<TData> datas;
        System.Func<TData, string> onGetName;
        System.Action onLoadAll;
        System.Action<string> onLoadOne;

        /// <summary>
        /// Position and request of the single load in flight.
        /// </summary>
        IEnumerator<TData> enumerator;
        string name;
        ResourceRequest rr;
        public DictLoader(int count, TDict dict,
            string basePath, IEnumerable<TData> datas,
            System.Func<TData, string> onGetName,
            System.Action onLoadAll,
            System.Action<string> onLoadOne) {
            this.count = count;
            this.dict = dict;
            this.basePath = basePath;
            this.datas = datas;
            this.onGetName = onGetName;
            this.onLoadAll = onLoadAll;
            this.onLoadOne = onLoadOne;
            enumerator = datas.GetEnumerator();
        }
        /// <summary>
        /// Write-only; DirAssetLoaders.LoadAll sets both, replacing any actions given to Create.
        /// </summary>
        public System.Action OnLoadAll { set => onLoadAll = value; }
        public System.Action<string> OnLoadOne { set => onLoadOne = value; }
        public int Count => count;
        public void Load() {
            // An empty or finished enumeration completes this loader at once, which starts the
            // next loader.
            if (!enumerator.MoveNext()) { OnAllCpl(); return; }
            name = onGetName(enumerator.Current);
            rr = Resources.LoadAsync<TRes>(basePath + name);
            rr.completed += OnOneCpl;
        }
        void OnOneCpl(AsyncOperation opt) {
            // Detaches from the finished request before handling it.
            opt.completed -= OnOneCpl;
            if (opt.isDone) {
                // A missing asset or one of another type is stored as null; a repeated name
                // replaces the earlier entry.
                dict[name] = rr.asset as TRes;
            }
            // Starting the next item only from this callback keeps one request in flight and fills
            // dict in enumeration order.
            onLoadOne?.Invoke(name); Load();
        }
        void OnAllCpl() {
            // onLoadAll runs before the fields are cleared; afterwards enumerator is null so the
            // loader cannot run again, but the filled dictionary stays reachable through the field
            // passed to Create.
            onLoadAll?.Invoke();
            count = 0;
            dict = default;
            basePath = default;
            datas = default;
            onGetName = default;
            onLoadAll = default;
            onLoadOne = default;
            enumerator = default;
            name = default;
            rr = default;
        }
    }
}
