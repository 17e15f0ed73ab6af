// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the base of the UI components.
// As in Unity, the messages are protected virtual so UI components override them; a script that declares its own
// plain `void OnEnable()` hides the base one, and the engine calls the most-derived declared method by name.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }
}
