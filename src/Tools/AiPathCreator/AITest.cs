/*
 * Every aiCycle seconds, Move picks a new target away from `to` through
 * EnemyAI.Tools.MoveAwayWith, unless ramMoveTimer is still running. Update walks `from` toward
 * that target at moveSpeed. Gizmos draw the area and the current leg, and optionally sample many
 * candidate targets.
 */
using UnityEngine;
using DG.Tweening;

public class AITest : MonoBehaviour
{
    public int sample = 1000;
    public float sampleR = 0.01f;
    public bool showSample = false;
    public float moveSpeed = 5f;
    public Transform from;
    public Transform to;
    public float range = 100f;
    public EnemyAI.Tools.MoveAwayData data;
    public float aiCycle = 0.5f;
    public float randomStop = 0.5f;

    private Timer.PassTimer ramMoveTimer = new Timer.PassTimer();
    private DG.Tweening.Tweener t;
    private Vector3 pos;

    private void Awake()
    {
        Run();
    }



    private void Run()
    {
        Timer.SetInterval(Move, aiCycle);
    }

    private void Move()
    {
        if (!ramMoveTimer.hasPass) return;

        pos = EnemyAI.Tools.MoveAwayWith(from.position, to.position, range, data);
        // Travel time to the target: a distance of 10 at speed 5 gives 2 s. The timer then runs 2
        // s minus up to randomStop, e.g. 1.5–2 s, so a new target may be picked before arrival.
        float lerpTime = (from.position - pos).magnitude / moveSpeed;
        ramMoveTimer.Start(lerpTime + Random.Range(-randomStop, 0));
    }

    void Update()
    {
        // When pos equals the current position the normalized direction is zero and nothing moves;
        // before the first Move, pos is the origin.
        from.transform.Translate((pos - from.position).normalized * moveSpeed * Time.deltaTime);
    }

    void OnDrawGizmos()
    {
        EnemyAI.Tools.DrawGizmo(from.position, to.position, range, data);
        Gizmos.DrawLine(from.position, pos);

        if (showSample)
        {
            for (int i = 0; i < sample; i++)
            {
                // Each call returns a new candidate, so drawing `sample` of them shows the spread
                // of possible targets.
                Gizmos.DrawWireSphere(EnemyAI.Tools.MoveAwayWith(from.position, to.position, range, data), sampleR);
            }
        }
    }

}
