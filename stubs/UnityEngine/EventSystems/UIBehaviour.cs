// Stand-in for uGUI's UIBehaviour (UnityEngine.EventSystems): the base of UI components, with overridable empty messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        internal virtual bool IsActive() => isActiveAndEnabled;
    }
}
