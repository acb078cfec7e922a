/*
 * Builds and owns every object pool used in a stage under one persistent PoolRoot. Init runs once,
 * loading stage resources through InitRoot before any pool reads a prefab. Fixed pools are sized
 * from Config.Stage; the dictionary pools get one pool per prefab name, each under its own child
 * root. Each pool is added to recycles, so Recycle returns everything.
 */
using System.Collections.Generic;
using UnityEngine;
using WDPool;

public class PoolMgr {
    public ComponentPoolR<Player> player;
    public ComponentPoolR<Enemy> enemy;
    public ComponentPoolR<Human> human;
    public ComponentPoolR<Wave> wave;
    public ComponentPool<Coin> coinS;
    public ComponentPool<Coin> coinB;
    public JsDict<GameObjectPool> fxs;
    public JsDict<ComponentPool<BoatWidgetItem>> widgetItems;
    public JsDict<ComponentPoolR<ObstacleBase>> obstacles;
    public JsDict<ComponentPool<DropItem>> items;
    /// <summary>
    /// Starts empty and is replaced when Init runs.
    /// </summary>
    public JsDict<GameObjectPool> boatSkinDict=new JsDict<GameObjectPool>();
    public JsDict<GameObjectPool> humanSkinDict=new JsDict<GameObjectPool>();
    public List<IRecycleAll> recycles;

    private ResMgr res;
    public Transform root;

    /// <summary>
    /// Guarded by root, so the root and resource load happen once.
    /// </summary>
    void InitRoot() {
        if (this.root != null)
        {
            return;
        }

        var root = new GameObject("PoolRoot").transform;
        this.root = root;
        Singleton<DDOL>.Instance.SetDDOL(root);

        res = Game.Instance.res;
        res.LoadStage();
    }

    public void Init() {
        // enemy doubles as the already-initialised flag; later calls return at once.
        if (enemy is not null) {
            return;
        }
        InitRoot();
        int enemyCount = Config.Stage.enmey;
        // For example freeHuman 10, enemy 3 and ownHuman 5 give 10 + 4 × 5 = 30 humans, counting
        // the enemies plus one.
        int humanCount = Config.Stage.freeHuman + (enemyCount + 1) * Config.Stage.ownHuman;

        player = new ComponentPoolR<Player>(1, res.playerPfb, root,"Player");
        enemy = new ComponentPoolR<Enemy>(enemyCount, res.enemyPfb, root,"Enemy");
        human = new ComponentPoolR<Human>(humanCount, res.humanPfb, root,"Human");
        wave = new ComponentPoolR<Wave>(enemyCount+1,res.wavePfb,root,"Wave");
        
        coinS = new ComponentPool<Coin>(10,res.coinSPfb,root,"CoinS");
        coinB = new ComponentPool<Coin>(10, res.coinBPfb, root,"CoinB");
        
        // recycles must exist before the dictionary helpers below run, since they append each pool
        // to it.
        recycles = new List<IRecycleAll>{player, enemy, human,wave,coinS,coinB};
        Human.Root = human.Root;
        
        // ==Dict Of Pool
        boatSkinDict = CreateGoPoolDict("BoatSkin",res.boatSkinPfb,0);
        humanSkinDict = CreateGoPoolDict("HumanSkin",res.humanSkinPfb,0);
        // Integer division: 10 enemies prewarm 3 of each effect, fewer than 3 enemies prewarm
        // none.
        fxs = CreateGoPoolDict("FX",res.fxPfbs,enemyCount/3);

        items = CreateCpmPoolDict<DropItem>("Item", res.stageItemPfbs,0);
        obstacles = CreateCpmPoolRDict<ObstacleBase>("Obstacle",res.obstaclePfbs,0);
        widgetItems = CreateCpmPoolDict<BoatWidgetItem>("BoatWidgetItem",res.boatWidgetItemPfbs,0);
    }

    JsDict<GameObjectPool> CreateGoPoolDict(string rootName,Dictionary<string,GameObject> pfbs,int count) {
        return CreatePoolDict<GameObjectPool,GameObject>(rootName,pfbs,count,recycles,
        (count, pfb, root, name) => new GameObjectPool(count, pfb, root, name));
    }

    JsDict<ComponentPool<T>> CreateCpmPoolDict<T>(string rootName, Dictionary<string, GameObject> pfbs, int count) where T:MonoBehaviour{
        return CreatePoolDict<ComponentPool<T>,T>(rootName, pfbs,count, recycles,
        (count, pfb, root, name) => new ComponentPool<T>(count, pfb, root, name));
    }

    JsDict<ComponentPoolR<T>> CreateCpmPoolRDict<T>(string rootName, Dictionary<string, GameObject> pfbs, int count) where T : MonoBehaviour,IRecycable
    {
        return CreatePoolDict<ComponentPoolR<T>,T>(rootName, pfbs, count, recycles,
        (count, pfb, root, name) => new ComponentPoolR<T>(count, pfb, root, name));
    }

    /// <summary>
    /// Each prefab key becomes both the pool name and its dictionary key, all parented to a new
    /// child of PoolRoot named rootName.
    /// </summary>
    JsDict<TPool> CreatePoolDict<TPool,T>(string rootName, Dictionary<string, GameObject> pfbs, int count, List<IRecycleAll> recycles,
        OnCreatePool<TPool> poolCtor) where TPool: BasePool<T> {
        var root = new GameObject(rootName).transform;
        Util.SetParent001(root, this.root);
        var dict = new JsDict<TPool>();
        foreach (var item in pfbs) {
            var pool = poolCtor(count, item.Value,root,item.Key);
            recycles.Add(pool);
            dict[item.Key] = pool;
        }
        return dict;
    }
    
    /// <summary>
    /// Requires Init to have run, since recycles is only created there.
    /// </summary>
    public void Recycle() {
        for (int i = 0, len = recycles.Count; i < len; i++)
        {
            recycles[i].RecycleAll();
        }
    }
    delegate T OnCreatePool<T>(int count,GameObject pfb,Transform root,string name);
}
