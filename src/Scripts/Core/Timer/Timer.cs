/*
 * A static scheduler of timeouts, intervals, and callbacks run every frame or every physics step.
 * Set* calls add an Item to _items and return its id, and the Clear* calls remove it again. A
 * hidden Runner component, added to Singleton<DDOL>.Instance.go on first use, ticks FixUpdate
 * items from FixedUpdate with Time.fixedDeltaTime and all other items from Update with
 * Time.deltaTime, so timeouts and intervals run on scaled time. PassTimer and Stopwatch stand
 * apart from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Timer
{
    enum Kind { TimeOut, Interval, Update, FixUpdate }

    class Item
    {
        public int id;
        public Kind kind;
        public Action action;
        public float delay;
        public float time;
        public bool isCleared;
        public int frame;
    }

    /// <summary>
    /// Ids start at 1 and only grow, so the -1 that callers keep for "no timer" never matches an
    /// item and clearing it does nothing.
    /// </summary>
    static int _lastId;
    static List<Item> _items = new List<Item>();
    static List<Item> _ticking = new List<Item>();
    static Runner _runner;

    public static int SetTimeOut(Action action, float delay = 0)
    {
        return Add(Kind.TimeOut, action, delay);
    }

    public static int SetInterval(Action action, float interval)
    {
        return Add(Kind.Interval, action, interval);
    }

    public static int SetUpdate(Action action)
    {
        return Add(Kind.Update, action, 0);
    }

    public static int SetFixUpdate(Action action)
    {
        return Add(Kind.FixUpdate, action, 0);
    }

    public static void ClearTimeOut(int id)
    {
        ClearTimer(id);
    }

    public static void ClearInterval(int id)
    {
        ClearTimer(id);
    }

    /// <summary>
    /// Only the first item with this id is marked and unlinked. Any Clear* method works on any
    /// kind, since all of them share this search.
    /// </summary>
    public static void ClearTimer(int id)
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].id != id) continue;
            _items[i].isCleared = true;
            _items.RemoveAt(i);
            return;
        }
    }

    static int Add(Kind kind, Action action, float delay)
    {
        if (!_runner)
        {
            _runner = Singleton<DDOL>.Instance.go.AddComponent<Runner>();
        }
        var item = new Item { id = ++_lastId, kind = kind, action = action, delay = delay, frame = Time.frameCount };
        _items.Add(item);
        return item.id;
    }

    // 回调里可能增删计时器 : 遍历副本，跳过已清除的；新计时器下一帧才开始
    static void Tick(bool isFixed, float dt)
    {
        _ticking.Clear();
        _ticking.AddRange(_items);
        for (int i = 0; i < _ticking.Count; i++)
        {
            var item = _ticking[i];
            if (item.isCleared || item.frame == Time.frameCount || (item.kind == Kind.FixUpdate) != isFixed) continue;
            switch (item.kind)
            {
                case Kind.TimeOut:
                    // For example, a delay of 0.5 with ticks of 0.2 fires on the third tick at
                    // 0.6, and a delay of 0 fires on the first tick. The timer is cleared before
                    // the action runs, so the action may set a new timer.
                    item.time += dt;
                    if (item.time < item.delay) break;
                    ClearTimer(item.id);
                    item.action();
                    break;
                case Kind.Interval:
                    // After a long frame the loop catches up: with a period of 1 and 2.5 s
                    // gathered, the action fires twice and 0.5 is kept. A period of 0 or less
                    // fires once per tick, since the loop would otherwise never end. Clearing the
                    // timer inside the action stops further runs.
                    item.time += dt;
                    while (!item.isCleared && item.time >= item.delay)
                    {
                        item.time -= item.delay;
                        item.action();
                        if (item.delay <= 0) break;
                    }
                    break;
                default:
                    item.action();
                    break;
            }
        }
        _ticking.Clear();
    }

    class Runner : MonoBehaviour
    {
        void Update()
        {
            Tick(false, Time.deltaTime);
        }

        void FixedUpdate()
        {
            Tick(true, Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// 从 Start 起经过 time 秒后 hasPass 为 true
    /// </summary>
    public class PassTimer
    {
        float _endTime;

        /// <summary>
        /// Before any Start, _endTime is 0, so hasPass is true at once.
        /// </summary>
        public bool hasPass { get { return Time.time >= _endTime; } }

        public void Start(float time)
        {
            _endTime = Time.time + time;
        }
    }

    /// <summary>
    /// 性能统计 : 记录每一步的耗时
    /// </summary>
    public class Stopwatch
    {
        string _name;
        System.Diagnostics.Stopwatch _sw = System.Diagnostics.Stopwatch.StartNew();
        long _lastMs;
        List<string> _records = new List<string>();

        public Stopwatch(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Each record holds the time since the previous Record, or since construction for the
        /// first one. For example, records taken at 5 ms and 12 ms read 5ms and 7ms.
        /// </summary>
        public void Record(string tag)
        {
            var ms = _sw.ElapsedMilliseconds;
            _records.Add(tag + ":" + (ms - _lastMs) + "ms");
            _lastMs = ms;
        }

        public void Stop(bool isLog)
        {
            _sw.Stop();
            if (isLog)
            {
                Debug.Log("[Stopwatch] " + _name + " " + string.Join(" ", _records) + " total:" + _sw.ElapsedMilliseconds + "ms");
            }
        }
    }
}
