using UnityEngine;

public class StartUp : MonoBehaviour {
    [SerializeField] public Config config;

    // Start is called before the first frame update
    void Start() {
        // Config is applied before the tycoon return check runs.
        config.Set();
        if (Game.Instance.isLeavingToTycoon) {
            Game.Instance.BackFrom_Tycoon();
        }
    }
}
