/*
 * Spawns pooled visual effects and sends them back to their pools after a delay. The ShowAt and
 * ShowWith overloads look up a GameObjectPool in fxs by FX value or by string, then hand off to
 * one of two core methods. ShowAt places the object at a point, or at the midpoint of two points,
 * and ShowWith hangs it under a transform. Both schedule Recycle with Timer.SetTimeOut after
 * fxTime seconds, two by default. The indexer, Get and Recycle skip the timer and leave returning
 * the object to the caller. fxs is a public field and must be filled before any call.
 */
using UnityEngine;
using WDPool;

public class FxMgr
{
    private const float defaultFxTime = 2f;

    public JsDict<GameObjectPool> fxs;

    public GameObject ShowAt(FX type, GameObject go, GameObject go2, float fxTime = defaultFxTime)
    {
        return ShowAt(type, go.transform.position, go2.transform.position, fxTime);
    }
    public GameObject ShowAt(string type, GameObject go, GameObject go2, float fxTime = defaultFxTime)
    {
        return ShowAt(type, go.transform.position, go2.transform.position, fxTime);
    }

    public GameObject ShowAt(FX type, Component cpm, Component cpm2, float fxTime = defaultFxTime)
    {
        return ShowAt(type, cpm.transform.position, cpm2.transform.position, fxTime);
    }
    public GameObject ShowAt(string type, Component cpm, Component cpm2, float fxTime = defaultFxTime)
    {
        return ShowAt(type, cpm.transform.position, cpm2.transform.position, fxTime);
    }

    public GameObject ShowAt(FX type, Vector3 pos, Vector3 pos2, float fxTime = defaultFxTime)
    {
        // Lerp at 0.5 gives the midpoint: (0,0,0) and (4,0,2) place the effect at (2,0,1).
        return ShowAt(fxs[type], Vector3.Lerp(pos, pos2, 0.5f), fxTime);
    }
    public GameObject ShowAt(string type, Vector3 pos, Vector3 pos2, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], Vector3.Lerp(pos, pos2, 0.5f), fxTime);
    }

    public GameObject ShowAt(FX type, GameObject go, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], go.transform.position, fxTime);
    }
    public GameObject ShowAt(string type, GameObject go, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], go.transform.position, fxTime);
    }

    public GameObject ShowAt(FX type, Component cpm, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], cpm.transform.position, fxTime);
    }
    public GameObject ShowAt(string type, Component cpm, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], cpm.transform.position, fxTime);
    }

    public GameObject ShowAt(FX type, Vector3 pos, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], pos, fxTime);
    }
    public GameObject ShowAt(string type, Vector3 pos, float fxTime = defaultFxTime)
    {
        return ShowAt(fxs[type], pos, fxTime);
    }
    /// <summary>
    /// A null pool yields null and spawns nothing. The returned object goes back to the pool when
    /// the timeout fires, so callers must not keep using it past fxTime.
    /// </summary>
    public GameObject ShowAt(GameObjectPool pool, Vector3 pos, float fxTime = defaultFxTime)
    {
        if (pool == null)
            return null;
        var fx = pool.Get();
        fx.transform.position = pos;

        Timer.SetTimeOut(() => pool.Recycle(fx), fxTime);
        return fx;
    }

    public GameObject ShowWith(FX type, GameObject go, float fxTime = defaultFxTime)
    {
        return ShowWith(fxs[type], go.transform, fxTime);
    }
    public GameObject ShowWith(string type, GameObject go, float fxTime = defaultFxTime)
    {
        return ShowWith(fxs[type], go.transform, fxTime);
    }

    public GameObject ShowWith(FX type, Component cpm, float fxTime = defaultFxTime)
    {
        return ShowWith(fxs[type], cpm.transform, fxTime);
    }
    public GameObject ShowWith(string type, Component cpm, float fxTime = defaultFxTime)
    {
        return ShowWith(fxs[type], cpm.transform, fxTime);
    }



    /// <summary>
    /// The effect is passed to Util.SetParent001 with tsf. On timeout it is passed again with
    /// pool.Root before Recycle, so it does not stay attached to tsf while it sits in the pool.
    /// </summary>
    public GameObject ShowWith(GameObjectPool pool, Transform tsf, float fxTime = defaultFxTime)
    {
        if (pool == null)
            return null;
        var fx = pool.Get();
        Util.SetParent001(fx.transform, tsf);
        Timer.SetTimeOut(() =>
        {
            Util.SetParent001(fx.transform, pool.Root);
            pool.Recycle(fx);
        }, fxTime);

        return fx;
    }
    /// <summary>
    /// Takes an effect with no timed recycle. The caller must give it back through Recycle with the
    /// same type.
    /// </summary>
    public GameObject this[FX type]
    {
        get { return fxs[type]?.Get(); }
    }
    public GameObject Get(FX type)
    {
        return fxs[type]?.Get();
    }
    public void Recycle(FX type, GameObject fx)
    {
        fxs[type]?.Recycle(fx);
    }

}
