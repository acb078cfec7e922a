/// <summary>
/// Names the three coordinate axes X, Y and Z.
/// </summary>
public enum Axis
{
    X,
    Y,
    Z,
}
