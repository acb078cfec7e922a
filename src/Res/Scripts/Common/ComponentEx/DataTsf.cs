/// <summary>
/// Mirrors a game-side cached value and a merge-side observable. Construction copies the game value
/// into the merge side. Each side's change handler then writes the other side, and a per-direction
/// flag makes the echo write-back stop at the first handler while its flag is still set.
/// </summary>
public class DataTsf<T>
{
    public DataTsf(IBBCache<T> gameData, IObservable<T> megreData)
    {
        this.megreData = megreData;
        this.gameData = gameData;
        megreData.Value = gameData.Value;

        gameData.On(On_gameData_VC);
        megreData.On(On_megreData_VC);
    }
    IBBCache<T> gameData;
    IObservable<T> megreData;
    bool isGameChange;
    bool isMegreChange;
    void On_gameData_VC(object nv, object ov)
    {
        if (isGameChange) return;
        isGameChange = true;
        megreData.Value = (T)nv;
        isGameChange = false;
    }
    void On_megreData_VC(T nv, T ov)
    {
        if (isMegreChange) return;
        isMegreChange = true;
        gameData.Value = nv;
        isMegreChange = false;
    }
}
