/*
 * Level sprites indexed by level number, read by shop rows, board slots and the merge effect.
 */
using UnityEngine;
namespace MegreMode.Views
{
    public class Resource
    {
        public static Sprite[] sps;
    }
}
