/// <summary>
/// Three states with fixed integer values 0, 1 and 2, so their stored numbers stay the same even if
/// entries are reordered.
/// </summary>
public enum ItemState
{
    unfull = 0,
    full = 1,
    recieved = 2,
}
