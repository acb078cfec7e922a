/// <summary>
/// Interface for objects told through OnRecycle when they are recycled.
/// </summary>
public interface IRecycable
{
    void OnRecycle();
}

public interface IRecycleAll
{
    void RecycleAll();
}
