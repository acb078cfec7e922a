/*
 * An empty MonoBehaviour in StageItemNS. Having no members, it can only mark the GameObject it is
 * on.
 */
using UnityEngine;

namespace StageItemNS
{
    public class Crown : MonoBehaviour
    {
    }
}
