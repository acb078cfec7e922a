/*
 * Mission kinds in the Mission namespace: six members, from BuyBoat to OnLineTime.
 */
namespace Mission
{
    public enum Type
    {
        BuyBoat,
        MergeBoat,
        Lottery,
        UnlockBoat,
        WatchAd,
        OnLineTime,
    }
}
