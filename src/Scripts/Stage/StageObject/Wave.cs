/*
 * Plays a wave attack. Attake places the wave at the attacker's position on the water and grows it
 * through a chain of linear scale tweens driven by a static keyframe table. Keyframes can carry
 * events that turn the trigger on and off, and the end of the chain returns the wave to the game's
 * pool. While the trigger is on, hits on boats and humans are reported to the stage.
 */
using UnityEngine;
using DG.Tweening;

public class Wave : MonoBehaviour, IRecycable
{
    public Collider cld;
    public TriggerEnter te;

    public Boat owner;
    public bool isSuper;

    private Tweener t;
    private SingleTweener scaleST = new SingleTweener();

    void Start()
    {
        ColliderMgr.Instance.Register(cld, this);
        te.onEnter += OnTriggerEnter;
    }

    public void OnRecycle()
    {
        // Kills only an unfinished tween and drops the reference, so a later recycle does nothing.
        if (t == null) return;
        if (!t.IsComplete()) t.Kill();
        t = null;
    }

    public void Attake(Boat attaker, bool isSuper)
    {
        owner = attaker;
        this.isSuper = isSuper;

        var pos = attaker.transform.position;
        pos.y = 0;
        transform.position = pos;
        transform.localScale = Vector3.zero;

        PlayWaveAnime();
    }



    #region ANIME
    public const string LogColor = "4499FF";
    public class EventName
    {
        public const string END = "END";
        public const string CLD_ON = "CLD_ON";
        public const string CLD_OFF = "CLD_OFF";
    }

    [System.Serializable]
    public class AnimeData
    {
        public string eventName;
        public Vector3 v3;
        public float delay;

        public AnimeData(float x, float y, float z, float t, string s) : this(x, y, z, t)
        {
            this.eventName = s;
        }

        public AnimeData(float x, float y, float z, float t)
        {
            this.v3 = new Vector3(x, y, x);
            this.delay = t;
        }
    }

    /// <summary>
    /// Each step tweens from the current scale to v3 times Config.Stage.waveSize over delay times
    /// Config.Stage.waveDelay. The trigger is live from the first step's start until the fifth
    /// step's start.
    /// </summary>
    static AnimeData[] datas = new AnimeData[]
    {
            new AnimeData(4, 10, 4, 0.2f, EventName.CLD_ON),
            new AnimeData(6, 6, 6, 0.2f),
            new AnimeData(12, 3, 12, 0.3f),
            new AnimeData(20, 2, 20, 0.5f),
            new AnimeData(20, 1.6f, 20, 0.2f, EventName.CLD_OFF),
            new AnimeData(20, 1, 20, 0.5f),
    };

    void PlayWaveAnime()
    {
        if (t != null && !t.IsComplete()) t.Kill();
        transform.localScale = Vector3.zero;

        RunAnimes(datas, OnAnimeEvent, 0);
    }

    void OnAnimeEvent(string eventName)
    {
        switch (eventName)
        {
            case EventName.END:
                Game.Instance.pool.wave.Recycle(this);
                break;
            case EventName.CLD_ON:
                cld.enabled = true;
                break;
            case EventName.CLD_OFF:
                cld.enabled = false;
                break;
        }
    }

    void RunAnimes(AnimeData[] ads, System.Action<string> onEvent, int i)
    {
        // Past the last keyframe, END recycles the wave. The recursion continues through each
        // OnComplete, and t always holds the step now playing, so Kill stops the chain.
        if (i >= ads.Length)
        {
            onEvent(EventName.END);
            return;
        }
        var d = ads[i];
        // The event fires before that step's tween starts.
        if (d.eventName != null) onEvent(d.eventName);

        t = transform.DOScale(d.v3 * Config.Stage.waveSize, d.delay * Config.Stage.waveDelay).SetEase(Ease.Linear)
        .OnComplete(() => RunAnimes(ads, onEvent, i + 1));
    }

    #endregion

    void OnTriggerEnter(Collider cld)
    {
        var info = ColliderMgr.Instance[cld];
        if (info == null) return;
        switch (info.type)
        {
            case ColliderType.Boat:
                Stage.Instance.OnWaveHitBoat(this, info.boat);
                break;

            case ColliderType.Human:
                Stage.Instance.OnWaveHitHuman(this, info.human);
                break;
        }
    }

    [System.Diagnostics.Conditional("LOG")]
    void Log(string func, params object[] args) { }
}
