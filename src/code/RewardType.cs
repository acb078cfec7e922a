/// <summary>
/// Two reward currencies, Coin and Diam, with Coin as the default value 0.
/// </summary>
public enum RewardType
{
    Coin,
    Diam,
}
