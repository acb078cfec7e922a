/*
 * Populates a stage from the StageContext held by Game.Instance. All the work happens in the
 * constructor, which Handle calls without keeping the object. The steps run in order: make a test
 * context if none exists, initialise the pools, scatter free humans, and place the player and
 * enemy boats evenly on a circle. It then loads static and random obstacles and hooks up the
 * camera, water pool and crown. Each boat draws its captain and crew from the human pool, and the
 * humanCount counter numbers the human object names.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageBuilder
{
    Stage stage;
    PoolMgr pool;
    StageContext ctx;

    int r;
    int humanCount;

    public static void Handle(Stage stage)
    {
        new StageBuilder(stage);
    }

    /// <summary>
    /// Static entry for setting up a player boat outside a stage build. It uses the pool passed in
    /// instead of the builder's fields.
    /// </summary>
    public static void InitPlayer(PlayerData pd, PoolMgr pool, Vector3 pos, int humanCount)
    {
        Player p = pool.player.Get();
        InitBoat("[Player]", p, pd, pos, pool, humanCount);
    }
    /// <summary>
    /// humanCount is a copy, so the numbering the crew loop advances is not passed back to the
    /// caller.
    /// </summary>
    public static void InitBoat(string name, Boat boat, PlayerData pd, Vector3 pos, PoolMgr pool, int humanCount)
    {
        Human human = pool.human.Get();
        human.Init(Human.State.Captain, pd.humanSkinId, true);
        human.gameObject.name = $"[Human_Cpt({name})]";

        boat.transform.position = pos;
        boat.gameObject.name = name;
        boat.Init(pd, human);

        // The captain is made first with State.Captain, then pd.startHuman idle crew are added. A
        // startHuman of zero gives a captain only.
        for (int i = 0; i < pd.startHuman; i++)
        {
            human = pool.human.Get();
            human.Init(Human.State.Idle, pd.humanSkinId);
            human.gameObject.name = $"[Human_{humanCount++}]";
            boat.AddHumanQuick(human);
        }
    }

    public StageBuilder(Stage stage)
    {
        this.stage = stage;

        ctx = Game.Instance.ctx;
        if (ctx == null)
        {
            // TestCtx builds a context from the first configured boat skin, human skin and stage,
            // and passes it to Game.Instance.GotoStage.
            TestCtx();
        }

        pool = Game.Instance.pool;
        // The pools are initialised before any Get call below.
        pool.Init();
        r = Config.Stage.poolRadius;

        InitHumans(Config.Stage.freeHuman, ctx.commonHumanSkinName);
        List<PlayerData> pds = new List<PlayerData>(ctx.enemys);
        // Random.Range on ints excludes the maximum, so the player lands at any index from 0 to
        // Count, for example 0 to 3 with three enemies. That index picks the player's slot on the
        // circle.
        pds.Insert(Random.Range(0, pds.Count + 1), ctx.player);
        InitBoatsInCircle(pds);
        LoadObstacle(ctx.map);

        FindSceneObj();
    }

    void TestCtx()
    {
        var cfg = Game.Instance.cfg;
        ctx = new StageContext() { 
            boatSkin = cfg.boatSkin[0], 
            humanSkin = cfg.humanSkin[0], 
            scene = cfg.stage[0], 
        };

        Game.Instance.GotoStage(ctx);
    }

    void InitHumans(int count,string skinId)
    {
        Vector3 rot = Vector3.zero;
        for (int i = 0; i < count; i++)
        {
            var h = pool.human.Get();
            h.gameObject.name = $"[Human_{humanCount++}]";
            // Random.Range(2, 4) on ints yields 2 or 3. The rotation is a whole number of degrees
            // from 0 to 359.
            h.transform.position = stage.RandomPos(r, Random.Range(2, 4));
            rot.y = Random.Range(0, 360);
            h.transform.localEulerAngles = rot;
            h.Init(Human.State.Droping, skinId);
        }
    }
    /// <summary>
    /// Places enemies on the same 80% circle as InitBoatsInCircle, with no slot for the player.
    /// </summary>
    void InitEnemys(List<PlayerData> pds)
    {
        var enemys = stage.enemys = new List<Enemy>();
        Enemy e;

        Vector3 pos = Vector3.zero;

        float r = this.r * 0.8f;
        for (int i = 0; i < pds.Count; i++)
        {
            e = pool.enemy.Get();
            enemys.Add(e);
            float a = (Mathf.PI * 2) * ((float)i / pds.Count);
            pos.x = Mathf.Sin(a) * r;
            pos.z = Mathf.Cos(a) * r;
            InitBoat($"[Enemy_{i}]", e, pds[i], pos);
        }
    }
    void InitPlayer(PlayerData pd)
    {
        stage.player = pool.player.Get();
        InitBoat($"[Player]", stage.player, pd, Vector3.zero);
    }
    /// <summary>
    /// Boats sit at 80% of poolRadius at angle 2π·i/n, with x from sin and z from cos. With 4 boats
    /// and a radius of 50, i = 0 sits at (0, 0, 40) and i = 1 at (40, 0, 0). Enemy names use i from
    /// the combined list, so the player's slot leaves a gap in the numbering.
    /// </summary>
    void InitBoatsInCircle(List<PlayerData> pds)
    {
        var enemys = stage.enemys = new List<Enemy>();

        var p = stage.player = pool.player.Get();
        Enemy botAI;
        PlayerData playerData;
        Vector3 pos = Vector3.zero;

        float r = this.r * 0.8f;
        for (int i = 0; i < pds.Count; i++)
        {
            playerData = pds[i];
            float a = (Mathf.PI * 2) * ((float)i / pds.Count);
            pos.x = Mathf.Sin(a) * r;
            pos.z = Mathf.Cos(a) * r;
            if (playerData.isPlayer)
            {
                InitBoat($"[Player]", p, playerData, pos);
                continue;
            }

            botAI = pool.enemy.Get();
            enemys.Add(botAI);
            InitBoat($"[Enemy_{i}]", botAI, playerData, pos);
        }
    }
    void InitBoat(string name, Boat boat, PlayerData pd, Vector3 pos)
    {
        Human human = pool.human.Get();
        human.Init(Human.State.Captain, pd.humanSkinId,true);
        human.gameObject.name = $"[Human_Cpt({name})]";

        boat.transform.position = pos;
        boat.gameObject.name = name;
        boat.Init(pd, human);

        for (int i = 0; i < pd.startHuman; i++)
        {
            human = pool.human.Get();
            human.Init(Human.State.Idle, pd.humanSkinId);
            human.gameObject.name = $"[Human_{humanCount++}]";
            boat.AddHumanQuick(human);
        }
    }
    void LoadObstacle(MapJO map)
    {
        if (map == null) return;
        //添加静态内容
        for (int i = 0; i < map.staticObstacles.Length; i++)
        {
            string name = map.staticObstacles[i];
            GameObject.Instantiate(Resources.Load<GameObject>($"Prefab/Stage/Obstacle/Config/Static/{name}"));
        }

        // A debug obstacle type replaces the unlocked list with the single config entry whose name
        // equals that enum value's text.
        if (Config.Debug.obstacleType != ObstacleType.None)
        {
            ctx.obstacles = new List<ObstacleJO>()
            {
                System.Array.Find(Game.Instance.cfg.obstacle,(o) => o.name == $"{Config.Debug.obstacleType}")

            };
        }

        if (ctx.obstacles.Count == 0)
            return;       
        // The layout name is drawn at random from the same staticObstacles array. A scene-specific
        // layout prefab is tried first, then one from the Default folder.
        string layoutName = RandomEx.Range(map.staticObstacles);
        if(layoutName == null)
            return;
        var ins = Resources.Load<GameObject>($"Prefab/Stage/Obstacle/Config/Random/{ctx.scene.name}/{layoutName}");
        if (!ins)
            ins = Resources.Load<GameObject>($"Prefab/Stage/Obstacle/Config/Random/Default/{layoutName}");
        if (!ins)
            return;

        var root = GameObject.Instantiate(ins).transform;

        var pfbs = Game.Instance.res.obstaclePfbs;
        // This local pool holds the obstacle pools and hides the builder's pool field for the rest
        // of the method.
        var pool = Game.Instance.pool.obstacles;
        for (int i = 0; i < root.childCount; i++)
        {
            // Each child of the layout root gets one pooled obstacle, of a type picked at random
            // from ctx.obstacles.
            Util.SetParent001(pool[RandomEx.Range(ctx.obstacles).name].Get().transform, root.GetChild(i));             
        }
    }
    /// <summary>
    /// Reuses a camera or water pool already set on the stage, and otherwise finds one in the
    /// scene. If no WaterPoolBase exists, a CircleWaterPool is added to the stage object.
    /// </summary>
    void FindSceneObj()
    {
        if (!stage.cameraF)
        {
            stage.cameraF = GameObject.FindObjectOfType<Camera_PoolIO>();
        }
        if (stage.cameraF != null)
        {
            stage.cameraF.SetLv(stage.player.lv);
            stage.cameraF.posOffset = Config.Camera.lvStart;
            stage.cameraF.target = stage.player.cameraTarget;
            stage.cameraF.enabled = true;
        }

        if (stage.waterPool == null)
        {
            stage.waterPool = GameObject.FindObjectOfType<WaterPoolBase>();
        }
        if (stage.waterPool == null)
        {
            stage.waterPool = stage.gameObject.AddComponent<CircleWaterPool>();
        }

        stage.crown = ResMgr.Instantiate(Resources.Load<GameObject>($"Prefab/Stage/Crown")).GetComponent<StageItemNS.Crown>();
    }
    void AddLastUnlockItem()
    {
        string iName = Game.Instance.data.lastUnlockItemName.Value;
        if (iName == "") return;
        // The saved name is cleared before spawning, so the unlocked item appears in only one
        // stage.
        Game.Instance.data.lastUnlockItemName.Value = "";

        var itemPool = pool.items[iName];
        Util.Math.CircleXZ(3, 10, (int i, Vector3 pos) =>
        {
            itemPool.Get().transform.position = pos;
        });    
    }
}
