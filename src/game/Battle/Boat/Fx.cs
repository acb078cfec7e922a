/*
 * Keeps an effect's AudioSource enabled only while the sound setting is on. It follows later
 * changes through a listener that is added only when an AudioSource exists and is removed on
 * destroy.
 */
using UnityEngine;

public class Fx : MonoBehaviour {
    AudioSource asc;
    void Awake() {
        asc = GetComponent<AudioSource>();
        Listen(true);
        if (asc) {
            asc.enabled = Game.Instance.data.isSound.Value;
        }
    }
    void Listen(bool isOn) {
        if (asc) {
            Game.Instance.data.isSound.Listen(isOn, OnIsSoundVC);
        }
    }
    void OnIsSoundVC(object nv, object ov) {
        asc.enabled = (bool)nv;
    }
    void OnDestroy() {
        Listen(false);
    }
}
