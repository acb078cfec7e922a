// Stand-in for the PoolTycoon module, another program built into the same app: only the members the game's
// TycoonProtocolCtrler reaches by reflection. It keeps what the game hands over, and hands it back.
public static class TranslateManager
{
    public static ulong Coins { get; set; }
    public static ulong Diamonds { get; set; }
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
