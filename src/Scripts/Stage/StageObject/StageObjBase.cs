/*
 * Base for stage objects with an empty, overridable stage-registration hook.
 */
using UnityEngine;

public class StageObjBase : MonoBehaviour 
{

    protected virtual void OnStageRegister(object arg) { }
}
