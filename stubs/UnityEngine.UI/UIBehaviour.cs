// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (engine host program; not rebuilt, plain
// working replacement): the base of the UI components, whose messages are protected virtual methods
// that the host calls by name.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>True when the GameObject is active in the hierarchy and this component is enabled.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
