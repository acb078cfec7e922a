/*
 * Static entry point for ads, in-app purchases and vibration. Ad calls go to the controller set by
 * InitAD and quietly do nothing until one is set; the shorthand overloads only fix the ad type and
 * default the slot to an empty string. InitIAP builds a product table keyed by IAPType name and
 * wraps it in the fake purchase controller, and BuyProduct looks products up there. Vibration
 * calls check the public isVibrate flag and then call the controller given to InitVibrate.
 */
using System;
using System.Collections.Generic;


public class PlatformTools
{
    /// <summary>
    /// Master switch: when false, every Vibrate method returns without touching the controller.
    /// </summary>
    public static bool isVibrate;

    private static IADCtrler adc;
    private static IIAPCtrler iapc;
    private static Dictionary<string, IAPInfo> iapInfos;
    private static IVibrateCtrler vc;


    public static void InitAD(IADCtrler adc)
    {
        PlatformTools.adc = adc;
    }


    public static void PreLoadAd(ADType type, string slot, Action<ADResult> onResult)
    {
        adc?.PreLoadAd(type, slot, onResult);
    }


    public static void ShowAd(ADType type, string slot, Action<ADResult> onResult, Action onShow)
    {
        adc?.ShowAd(type, slot, onResult, onShow);
    }


    public static void ShowBannerAd(string slot = "", Action onShow = null)
    {
        adc?.ShowAd(ADType.Banner, slot, null, onShow);
    }


    public static void ShowVideoAd(Action<ADResult> onResult, Action onShow = null)
    {
        adc?.ShowAd(ADType.Video, "", onResult, onShow);
    }


    public static void ShowVideoAd(string slot, Action<ADResult> onResult, Action onShow = null)
    {
        adc?.ShowAd(ADType.Video, slot, onResult, onShow);
    }


    public static void ShowVideoSkipableAd(Action<ADResult> onResult, Action onShow = null)
    {
        adc?.ShowAd(ADType.VideoSkipable, "", onResult, onShow);
    }


    public static void ShowVideoSkipableAd(string slot, Action<ADResult> onResult, Action onShow = null)
    {
        adc?.ShowAd(ADType.VideoSkipable, slot, onResult, onShow);
    }


    /// <summary>
    /// With both parameters optional, a call with no arguments can only match this overload; onShow
    /// is always null here.
    /// </summary>
    public static void ShowVideoSkipableAd(string slot = "", Action<ADResult> onResult = null)
    {
        adc?.ShowAd(ADType.VideoSkipable, slot, onResult, null);
    }


    public static void HideAd(ADType type, string slot)
    {
        adc?.HideAd(type, slot);
    }


    public static void HideBannerAd(string slot = "")
    {
        adc?.HideAd(ADType.Banner, slot);
    }


    public static void HideVideoAd(string slot = "")
    {
        adc?.HideAd(ADType.Video, slot);
    }


    public static void HideVideoSkipableAd(string slot = "")
    {
        adc?.HideAd(ADType.VideoSkipable, slot);
    }


    public static void InitIAP(UIMgr ui)
    {
        // Rebuilt on every call, so earlier entries are dropped.
        iapInfos = new Dictionary<string, IAPInfo>();

        // Keys are enum names, built by concatenating with an empty string, so GoldS becomes the
        // key "GoldS"; each of the three products gets an empty id.
        iapInfos[IAPType.GoldS + ""] = new IAPInfo("", "少量金币");
        iapInfos[IAPType.GoldM + ""] = new IAPInfo("", "中量金币");
        iapInfos[IAPType.GoldL + ""] = new IAPInfo("", "大量金币");

        iapc = new FakeIAPCtrler(iapInfos, ui);
    }


    public static void BuyProduct(IAPType type, Action<IAPResult> onResult)
    {
        // Types with no entry, such as NoAds, return without calling onResult.
        if (!iapInfos.TryGetValue(type + "", out IAPInfo info))
        {
            return;
        }
        // Only the stored id is forwarded, not the IAPInfo itself.
        iapc?.BuyProduct(info.id, onResult);
    }


    /// <summary>
    /// Purchase keys; InitIAP registers only the three gold entries.
    /// </summary>
    public enum IAPType
    {
        GoldS,
        GoldM,
        GoldL,

        NoAds,
        ExpX3,
        OpeningBuff,
        UnlockAllBoat,
        SuperGift,
    }



    public static void InitVibrate(IVibrateCtrler vc)
    {
        PlatformTools.vc = vc;
    }


    public static void VibrateLong()
    {
        // vc is called without a null check, so InitVibrate must run before isVibrate is set to
        // true.
        if (isVibrate)
        {
            vc.VibrateLong();
        }
    }


    public static void VibrateShortLight()
    {
        if (isVibrate)
        {
            vc.VibrateShortLight();
        }
    }


    public static void VibrateShortHeavy()
    {
        if (isVibrate)
        {
            vc.VibrateShortHeavy();
        }
    }


    public static void Vibrate()
    {
        if (isVibrate)
        {
            vc.Vibrate();
        }
    }


    public static void VibrateLongIG()
    {
        if (isVibrate)
        {
            vc.VibrateLongIG();
        }
    }


    public static void VibrateShortLightIG()
    {
        if (isVibrate)
        {
            vc.VibrateShortLightIG();
        }
    }


    public static void VibrateShortHeavyIG()
    {
        if (isVibrate)
        {
            vc.VibrateShortHeavyIG();
        }
    }


    public static void VibrateIG()
    {
        if (isVibrate)
        {
            vc.VibrateIG();
        }
    }
}
