// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (engine, not rebuilt): base of the UI components,
// with the overridable lifecycle hooks that derived UI classes call through base.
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

        protected virtual void OnDisable()
        {
        }

        /// <summary>Called after an animation changed this component's properties.</summary>
        protected virtual void OnDidApplyAnimationProperties()
        {
        }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
