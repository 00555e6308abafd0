// Stand-in for Unity's UnityEngine.EventSystems handler interfaces (engine, not rebuilt): the pointer and drag
// events a component receives.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
    }

    public interface IDragHandler : IEventSystemHandler
    {
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
    }
}
