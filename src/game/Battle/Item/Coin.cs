/*
 * Collectible coin. It flies on a random arc to a spot clamped inside the water pool, and its
 * collider stays disabled until it lands. After that, only player boats can pick it up, through
 * Stage.
 */
using CurrencyNs;
using DG.Tweening;
using UnityEngine;

public class Coin : MonoBehaviour {
    public Currency value = Currency.Bitcoin;
    public Collider cld;
    public bool isSmall;
    SingleTweener st = new SingleTweener();

    static int id;
    void Awake() {
        // The static counter is shared by all coins, so names are unique per run, e.g. CoinS_7.
        gameObject.name = "Coin" + (isSmall ? "S" : "B") + "_" + ++id;
    }

    /// <summary>
    /// Distance, height and duration are each drawn between the configured min and max. The target
    /// is flattened to y 0 and clamped to the pool before a 3-bounce jump.
    /// </summary>
    public Coin SetAndJump(Currency value, Vector3 pos) {
        this.value = value;
        var offset = UnityEngine.Random.Range(Config.Stage.coinMin.distance, Config.Stage.coinMax.distance);
        var height = UnityEngine.Random.Range(Config.Stage.coinMin.height, Config.Stage.coinMax.height);
        var time = UnityEngine.Random.Range(Config.Stage.coinMin.time, Config.Stage.coinMax.time);
        cld.enabled = false;
        transform.position = pos;
        // insideUnitSphere is scaled by offset, so the horizontal spread is at most offset.
        pos += UnityEngine.Random.insideUnitSphere * offset;
        pos.y = 0;
        Stage.Instance.waterPool.Clamp(ref pos);
        st.tween = transform.DOJump(pos, height, 3, time).OnComplete(OnJumpEnd);
        return this;
    }

    void OnJumpEnd() {
        cld.enabled = true;
    }

    void OnDisable() {
        st.Dispose();
    }

    void OnTriggerEnter(Collider cld) {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null) { return; }
        switch (cInfo.type) {
            case ColliderType.Boat: {
                Boat boat = cInfo.boat;
                // Enemy boats pass through coins.
                if (!boat.data.isPlayer) { return; }
                Stage.Instance.OnPlayerHitCoin(this, boat);
            } break;
        }
    }
}
