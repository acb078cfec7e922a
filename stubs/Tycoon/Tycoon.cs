// Stand-in for the PoolTycoon module, another program built into the same app: only the members the game's
// TycoonProtocolCtrler reaches by reflection. It keeps what the game hands over, and hands it back.
public static class TranslateManager
{
    // the module saves them in the app's PlayerPrefs, so they outlive a restart in the module
    public static ulong Coins { get => Get("Tycoon_Coins"); set => Set("Tycoon_Coins", value); }
    public static ulong Diamonds { get => Get("Tycoon_Diamonds"); set => Set("Tycoon_Diamonds", value); }

    static ulong Get(string key) => ulong.TryParse(UnityEngine.PlayerPrefs.GetString(key), out var v) ? v : 0;
    static void Set(string key, ulong value) => UnityEngine.PlayerPrefs.SetString(key, value.ToString());
}

public static class OfTycoon
{
    static int level = 1;
    public static int GetTycoonLevel() => level;
}

public static class OfParty
{
    public static int HumanCountOnFeiji;
    public static bool isVibrate { get; set; }
    public static bool isSound { get; set; }
    public static string UserID { get; set; }
}
