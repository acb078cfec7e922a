/*
 * Settings panel whose vibration and sound toggles write straight into the game's stored data.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPanel : ScaleUpPanelBase
{
    public Toggle vibrateTgl;
    public Toggle soundTgl;

    protected override void OnInit()
    {
        vibrateTgl.onValueChanged.AddListener(On_vibrateTgl_VC);
        soundTgl.onValueChanged.AddListener(On_soundTgl_VC);
        // The listeners are attached first, so setting isOn here fires them whenever the value
        // differs from the toggle's current state, writing the same setting back.
        vibrateTgl.isOn = SingletonMono<Game>.Instance.isVibrate;
        soundTgl.isOn = SingletonMono<Game>.Instance.isSound;
    }

    void On_vibrateTgl_VC(bool isOn){
        SingletonMono<Game>.Instance.data.isVibrate.Value = isOn ;
    }

    void On_soundTgl_VC(bool isOn)
    {
        SingletonMono<Game>.Instance.data.isSound.Value = isOn;
    }
}
