/*
 * Bridges currencies and settings to another game module found by reflection in the same assembly,
 * looking up static members by type and member name. OnLeave sets a persisted leaving flag and
 * pushes gold, diamonds, sound and vibration out. OnReturn clears the flag and copies coins and
 * diamonds back into Data; the constructor calls it when the flag is still set from an earlier
 * session. Any member may be missing, so setters then do nothing and getters fall back to local
 * values or level 1.
 */
using System;
using System.Reflection;

public class TycoonProtocolCtrler
{
    private Data data;
    private LocalStorageBBBool isLeave;

    #region ----------Ref---------
    public bool hasTycoon;
    Assembly globalAsmb;
    Type TranslateManager;
    PropertyInfo Coins;
    PropertyInfo Diamonds;

    Type OfTycoon;
    MethodInfo GetTycoonLevel;

    Type OfParty;
    FieldInfo HumanCountOnFeiji;
    PropertyInfo isVibrate;
    PropertyInfo isSound;
    PropertyInfo UserID;
    #endregion

    public TycoonProtocolCtrler(Data data)
    {
        this.data = data;
        this.isLeave = data.isLeavingToTycoon;
        InitForRef();
        InitForFake();
        SetUserID(data.UID.Value);
        if (isLeave.Value) OnReturn();
    }


    public void OnLeave()
    {
        isLeave.Value = true;
        SetCoin((ulong)data.gold.Value);
        SetDiam((ulong)data.diam.Value);
        SetIsSound(data.isSound.Value);
        SetIsVibrate(data.isVibrate.Value);

        if (!data.firstJumpTycoon.Value) data.firstJumpTycoon.Value = true;
    }

    public void OnReturn()
    {
        isLeave.Value = false;
        data.gold.Value = GetCoin();
        data.diam.Value = GetDiam();
    }


    /// <summary>设置金币</summary>
    public void SetCoin(ulong value)
    {
        // The property is static, hence the null target; any exception from the write is
        // swallowed.
        try
        { Coins?.SetValue(null, value); }
        catch { }
    }
    /// <summary>获取金币</summary>
    public CurrencyNs.Currency GetCoin()
    {
        // With no Coins property the stored gold is returned, so OnReturn writes back the same
        // value.
        return (CurrencyNs.Currency)(ulong)(Coins?.GetValue(null) ?? (ulong)data.gold.Value);
    }
    /// <summary>设置钻石</summary>
    public void SetDiam(ulong value)
    {
        try
        { Diamonds?.SetValue(null, value); }
        catch { }
    }
    /// <summary>获取钻石</summary>
    public CurrencyNs.Currency GetDiam()
    {
        return (CurrencyNs.Currency)(ulong)(Diamonds?.GetValue(null) ?? (ulong)data.diam.Value);
    }
    /// <summary>设置直升机商人数量</summary>
    public void SetHelicopterHumanCount(int value)
    {
        try
        { HumanCountOnFeiji?.SetValue(null, value); }
        catch { }
    }
    public void SetIsVibrate(bool value)
    {
        try
        {
            isVibrate?.SetValue(null, value);
        }
        catch { }
    }
    public void SetIsSound(bool value)
    {
        try
        {
            isSound?.SetValue(null, value);
        }
        catch { }
    }
    /// <summary>设置玩家ID</summary>
    public void SetUserID(string value)
    {
        try
        { UserID?.SetValue(null, value); }
        catch { }
    }
    /// <summary>获取大亨等级</summary>
    public int GetLv()
    {
        // Invoked as a static method with no arguments; returns 1 when no method was found at all.
        return (int)(GetTycoonLevel?.Invoke(null, null) ?? 1);
    }

    /// <summary>Hack时初始化</summary>
    private void InitForRef()
    {
        globalAsmb = Assembly.GetAssembly(typeof(TycoonProtocolCtrler));

        #region ----------钱（搞数据行为）
        TranslateManager = globalAsmb?.GetType("TranslateManager");
        // True only when the TranslateManager type exists in this assembly; the other lookups run
        // either way.
        hasTycoon = TranslateManager != null;

        Coins = TranslateManager?.GetProperty("Coins");
        Diamonds = TranslateManager?.GetProperty("Diamonds");

        OfTycoon = globalAsmb?.GetType("OfTycoon");
        GetTycoonLevel = OfTycoon?.GetMethod("GetTycoonLevel");

        OfParty = globalAsmb?.GetType("OfParty");
        HumanCountOnFeiji = OfParty?.GetField("HumanCountOnFeiji");

        isVibrate = OfParty?.GetProperty("isVibrate");
        isSound = OfParty?.GetProperty("isSound");
        UserID = OfParty?.GetProperty("UserID");
        #endregion

    }

    /// <summary>Fake时初始化</summary>
    private void InitForFake()
    {
        // Without a real level method, GetLv invokes Fake.GetTycoonLevel, which returns 1.
        if (GetTycoonLevel == null) GetTycoonLevel = typeof(Fake).GetMethod("GetTycoonLevel");
    }

    #region -------------------------------假TM协议------------------
    class Fake
    {
        public static int GetTycoonLevel()
        {
            return 1;
        }
    }
    #endregion
}
