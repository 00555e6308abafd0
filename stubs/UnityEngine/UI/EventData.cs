// Stand-in for Unity's UnityEngine.EventSystems event data (engine, not rebuilt): BaseEventData and
// PointerEventData, the argument of the pointer and drag handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>One pointer's event: its screen position.</summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
