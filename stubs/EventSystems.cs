// Stand-in for the Unity engine (not the real thing): the pointer handler interfaces and the data
// of a pointer event. Whoever plays the host (the example, a test) calls the handlers directly.

namespace UnityEngine.EventSystems
{
    /// <summary>The common base of every handler interface.</summary>
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>A pointer event: where on the screen it happened, in pixels from the bottom left.</summary>
    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData()
        {
        }
    }
}
