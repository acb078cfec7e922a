/*
 * A UIBase page with no behavior of its own.
 */
using UnityEngine;
using DG.Tweening;

public class EmptyPage : UIBase
{

}
