/*
 * Makes a stage object bounce away from whatever hits it: a boat, wave or obstacle trigger starts
 * a tweened jump away from the hitter, clamped inside the stage's water pool. The attacker field
 * remembers who caused the current bounce, so a different boat hitting mid-bounce falls through to
 * the base hit handling.
 */
using UnityEngine;
using DG.Tweening;

public class ForceElastic_Each : ForceElastic
{
    private static Config.JumpConfig cfg = new Config.JumpConfig()
    {
        time = 0.5f,
        height = 2,
        distance = 20,
    };

    Boat attacker;

    void OnTriggerEnter(Collider cld)
    {
        var info = ColliderMgr.Instance[cld];
        if (info == null) return;

        switch (info.type)
        {
            case ColliderType.Boat:
                this.OnHit(clds[0], info.boat);
                break;
            case ColliderType.Wave:
                attacker = info.wave.owner;
                Stage.Instance.ShowWaveHitBoatFx(this);
                Jump(info.wave);
                break;

            case ColliderType.Obstacle:
                Jump(info.obstacle);
                break;
        }
    }

    protected override void OnHit(Collider cld, Boat boat)
    {
        // No attacker, or the same one, starts or restarts the bounce; a different boat clears the
        // attacker and defers to ForceElastic.
        if(attacker == null || boat == attacker)
        {
            attacker = boat;
            Stage.Instance.ShowBoatHitBoatFx(cld, this);
            Jump(boat);
        }
        else
        {
            attacker = null;
            base.OnHit(cld, boat);
        }
    }

    private void Jump(Component cpm)
    {
        Jump(cpm, cfg, this.OnJumpEnd);
    }

    private void Jump(Component cpm, Config.JumpConfig cfg, TweenCallback action)
    {
        var direct = this.transform.position - cpm.transform.position;
        var p = this.transform.position + direct.normalized * cfg.distance;
        Stage.Instance.waterPool.Clamp(ref p);
        // Height is flattened after clamping so the jump lands on the water plane.
        p.y = 0;
        this.transform.DOJump(p, cfg.height, 1, cfg.time).OnComplete(OnJumpEnd);
    }

    private void OnJumpEnd()
    {
        Stage.Instance.ShowBoatBreakFx(this);
        attacker = null;
    }
}
