/// <summary>
/// 平台震动
/// </summary>
public interface IVibrateCtrler
{
    void VibrateLong();

    void VibrateShortLight();

    void VibrateShortHeavy();

    void Vibrate();

    /// <summary>
    /// The IG calls mirror the four plain calls one for one; how they differ is left to each
    /// implementation.
    /// </summary>
    void VibrateLongIG();

    void VibrateShortLightIG();

    void VibrateShortHeavyIG();

    void VibrateIG();
}
