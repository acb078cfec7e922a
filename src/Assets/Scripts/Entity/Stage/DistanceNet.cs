/*
 * Keeps distances between pairs of MonoBehaviours. DistanceNet measures directly on every
 * GetDistance call, and its other members have empty bodies. DistanceNet_Real links every pair of
 * objects given to Init and refreshes each link's cached distance on a Timer interval. GetDistance
 * is answered from that cache, Sub drops an object and its links, and Clear stops the interval and
 * forgets everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class DistanceNet<T> where T:MonoBehaviour
{
    public float GetDistance(T ta,T tb) {
        return Vector3.Distance(ta.transform.position, tb.transform.position);
    }
    public void Init(List<T> objs, float time = 0.5f) { }
    public void Sub(T t) { }
    public void Update() { }
    public void Clear() { }
    public void OnDrawGizmos() { }
}

//关联器
public class DistanceNet_Real<T> where T:MonoBehaviour
{
    /// <summary>
    /// One node per tracked object. Its connects map each linked object to the link record that
    /// both ends share.
    /// </summary>
    class Point
    {
        public T t;
        public Dictionary<T, Connect> connects = new Dictionary<T, Connect>();
        /// <summary>
        /// Returns null when po is already linked, so each pair gets one link. The same record is
        /// stored on both sides, each keyed by the other object.
        /// </summary>
        public Connect Connect(Point po)
        {
            if (connects.ContainsKey(po.t))
                return null;
            var co = new Connect() { pa = this, pb = po };
            connects[po.t] = po.connects[t] = co;
            return co;
        }
    }
    class Connect
    {
        public Point pa, pb;
        private Vector3 va, vb;
        public float distance;
        /// <summary>
        /// Caches both positions for gizmo drawing. Until this first runs, distance and the drawn
        /// line ends stay at zero.
        /// </summary>
        public void Update()
        {
            va = pa.t.transform.position;
            vb = pb.t.transform.position;
            distance = Vector3.Distance(va, vb);
        }
        public void Disconnect()
        {
            pa.connects.Remove(pb.t);
            pb.connects.Remove(pa.t);
        }
        public void OnDrawGizmos()
        {
            Gizmos.DrawLine(va, vb);
        }
    }

    Dictionary<T, Point> points = new Dictionary<T, Point>();
    List<Connect> connects = new List<Connect>();
    int timer;

    /// <summary>
    /// Returns -1 when ta is not tracked or has no link to tb. Otherwise it returns the distance
    /// cached at the last interval tick, not the live value.
    /// </summary>
    public float GetDistance(T ta,T tb) {
        if (!points.TryGetValue(ta, out var p))
            return -1;
        if (!p.connects.TryGetValue(tb, out var c))
            return -1;
        return c.distance;
    }
    public void Init(List<T> objs, float time = 0.5f)
    {
        T t;
        Point p;
        List<Point> ps = new List<Point>();

        for (int i = 0; i < objs.Count; i++)
        {
            t = objs[i];
            p = new Point() { t = t };
            points[t] = p;
            ps.Add(p);
        }
        for (int i = 0; i < ps.Count; i++)
        {
            p = ps[i];
            // Starting j at i + 1 links each unordered pair once, so 4 objects give 6 links.
            for (int j = i + 1; j < ps.Count; j++)
            {
                Connect c = p.Connect(ps[j]);
                if (c != null)
                    connects.Add(c);
            }
        }

        // The returned id is kept so Clear can stop this interval.
        timer = Timer.SetInterval(Update, time);
    }
    public void OnDrawGizmos()
    {
        for (int i = 0; i < connects.Count; i++)
        {
            connects[i].OnDrawGizmos();
        }
    }
    public void Sub(T t)//在点关联的链断开
    {
        if (!points.TryGetValue(t, out var p))
            return;
        points.Remove(t);
        // Only the other endpoint's map is edited here, so p.connects is not changed while it is
        // being enumerated.
        foreach (var item in p.connects)
        {
            var c = item.Value;
            connects.Remove(c);
            (p == c.pb ? c.pa : c.pb).connects.Remove(p.t);
        }
    }
    public void Update()
    {
        for (int i = 0; i < connects.Count; i++)
        {
            connects[i].Update();
        }
    }
    public void Clear()
    {
        Timer.ClearInterval(timer);
        points.Clear();
        connects.Clear();
    }
}
