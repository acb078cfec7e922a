/// <summary>
/// Tracks day changes using persisted values from Timestamp.Day. CheckDatePass() stores the current
/// day and emits OnDateChange once per new day. The keyed overload returns true the first time a
/// key is checked on a given day and records that day; unset keys read as -1.
/// </summary>
public class DateCtrler
{
    private LocalStorageInt cur = new LocalStorageInt("DateCtrler.cur", 0);
    public LocalStorageDictInt dict = new LocalStorageDictInt("DateCtrler.dict", -1);

    private bool CheckPass(LocalStorageInt ls)
    {
        int today = Timestamp.Day;
        if (ls.Value == today) return false;
        ls.Value = today;
        return true;
    }

    public void CheckDatePass()
    {
        int today = Timestamp.Day;
        if (cur.Value == today) return;
        //---------有天数变化----------
        cur.Value = today;
        Game.Instance.ec.Emit(GameEvent.OnDateChange, cur.Value);
    }

    public bool HasPass(string key) { return dict[key] == Timestamp.Day; }
    public int GetDate(string key) { return dict[key]; }
    /// <summary>检查key是否需要重置（每日）</summary>
    public bool CheckDatePass(string key)
    {
        int today = Timestamp.Day;
        if (dict[key] == today) return false;
        dict[key] = today;
        return true;
    }
}
