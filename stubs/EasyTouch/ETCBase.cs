// Stand-in for EasyTouch Controls' ETCBase: the base of the controls, whose events are raised in Update or, with useFixedUpdate, in FixedUpdate.
using UnityEngine;

public abstract class ETCBase : MonoBehaviour
{
    /// <summary>
    /// Nothing here raises events, unlike EasyTouch.
    /// </summary>
    public bool useFixedUpdate;
}
