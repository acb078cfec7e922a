/// <summary>
/// Vibration controller whose every method does nothing, so passing it to InitVibrate turns
/// vibration off even when isVibrate is true.
/// </summary>
public class FakeVibrateCtrler : IVibrateCtrler
{
    public void VibrateLong()
    {

    }


    public void VibrateShortLight()
    {

    }


    public void VibrateShortHeavy()
    {

    }


    public void Vibrate()
    {

    }


    public void VibrateLongIG() { }


    public void VibrateShortLightIG() { }


    public void VibrateShortHeavyIG() { }


    public void VibrateIG() { }


}
