/*
 * Cycles a fountain on timers. After a random 8 to 10 second wait, its small effect and trigger
 * turn on. A boat entering is sent to its sky-moving state and the big effect plays; the trigger
 * closes after one second and the cycle restarts after two. Hide clears both timers, stopping the
 * cycle on recycle or destroy.
 */
using UnityEngine;

public class Fountain : ObstacleBase
{
    public GameObject waterSFx;
    public GameObject waterBFx;
    public Collider cld;

    private int timer = -1;
    private int endTimer = -1;
    private bool emitting;

    void OnEnable()
    {
        Restart();
    }

    void Restart()
    {
        Hide();
        StartCD();
    }

    void Hide()
    {
        emitting = cld.enabled = false;
        waterSFx.SetActive(false);
        waterBFx.SetActive(false);
        Timer.ClearTimer(timer);
        Timer.ClearTimer(endTimer);
    }

    void StartCD()
    {
        timer = Timer.SetTimeOut(Ready, UnityEngine.Random.Range(8f, 10f));
    }

    void Ready()
    {
        waterSFx.SetActive(true);
        cld.enabled = true;
    }

    void OnTriggerEnter(Collider cld)
    {
        var info = ColliderMgr.Instance[cld];
        if (info == null) return;
        if(info.type == ColliderType.Boat)
        {
            info.boat.fsm.ChangeState(BoatNS.FSM.State.SkyMoving);
            Emit();
        }
    }

    void Emit()
    {
        // Later boats in the same burst still launch, but the timers are set only once.
        if (emitting) return;
        emitting = true;
        waterSFx.SetActive(false);
        waterBFx.SetActive(true);
        endTimer = Timer.SetTimeOut(EmitEnd, 1);
        timer = Timer.SetTimeOut(this.Restart, 2f);
    }

    void EmitEnd()
    {
        emitting = cld.enabled = false;
    }

    public override void OnRecycle()
    {
        this.Hide();
    }

    void OnDestroy()
    {
        this.Hide();
    }
}
