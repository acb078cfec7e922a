/*
 * Vibration controller built on Unity's Handheld.Vibrate. Each public method either does nothing
 * or calls one of the private Vibrate helpers. Those helpers ignore their duration and pattern
 * arguments, so every call that vibrates produces the same default vibration.
 */
using UnityEngine;


public class AndroidVibrateCtrler : IVibrateCtrler
{
    private static long[] pattern = new long[2];


    /// <summary>
    /// The ms argument is not used; every call gives the platform's default vibration.
    /// </summary>
    private static void Vibrate(long ms)
    {
        Handheld.Vibrate();
    }


    private static void Vibrate(int repeat, params long[] pattern)
    {
        Handheld.Vibrate();
    }


    public void VibrateLong()
    {
        Vibrate(1000);
    }


    public void VibrateShortLight()
    {
        Vibrate(50);
    }


    public void VibrateShortHeavy()
    {
        Vibrate(30);
    }


    public void Vibrate()
    {
        Vibrate(50);
    }


    public void VibrateLongIG()
    {
        Vibrate(1000);
    }


    public void VibrateShortLightIG()
    {

    }


    public void VibrateShortHeavyIG()
    {

    }


    public void VibrateIG()
    {
        Vibrate(50);
    }
}
