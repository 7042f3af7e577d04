/*
 * Option types for uTools tweens and pointer helpers: easing curves, loop styles, play directions
 * and pointer trigger events. It also declares one interface that bundles all five pointer
 * handlers.
 */
using UnityEngine.EventSystems;

namespace uTools
{
    /// <summary>
    /// none is 0, so a default EaseType applies no easing.
    /// </summary>
    public enum EaseType
    {
        none = 0,
        easeInQuad = 1,
        easeOutQuad = 2,
        easeInOutQuad = 3,
        easeInCubic = 4,
        easeOutCubic = 5,
        easeInOutCubic = 6,
        easeInQuart = 7,
        easeOutQuart = 8,
        easeInOutQuart = 9,
        easeInQuint = 10,
        easeOutQuint = 11,
        easeInOutQuint = 12,
        easeInSine = 13,
        easeOutSine = 14,
        easeInOutSine = 15,
        easeInExpo = 16,
        easeOutExpo = 17,
        easeInOutExpo = 18,
        easeInCirc = 19,
        easeOutCirc = 20,
        easeInOutCirc = 21,
        linear = 22,
        spring = 23,
        easeInBounce = 24,
        easeOutBounce = 25,
        easeInOutBounce = 26,
        easeInBack = 27,
        easeOutBack = 28,
        easeInOutBack = 29,
        easeInElastic = 30,
        easeOutElastic = 31,
        easeInOutElastic = 32,
        punch = 33,
    }

    public enum LoopStyle
    {
        Once = 0,
        Loop = 1,
        PingPong = 2,
    }

    public enum PlayDirection
    {
        /// <summary>
        /// Reverse and Forward are -1 and 1, with Toggle as 0 between them.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum Trigger
    {
        OnPointerEnter = 0,
        OnPointerDown = 1,
        OnPointerClick = 2,
        OnPointerUp = 3,
        OnPointerExit = 4,
    }

    /// <summary>
    /// Redeclares each pointer method with new, so an implementer must supply all five. A single
    /// public method with the matching signature satisfies both this interface and the EventSystems
    /// one it hides.
    /// </summary>
    public interface uIPointHandler : IPointerEnterHandler, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler
    {
        new void OnPointerEnter(PointerEventData eventData);
        new void OnPointerDown(PointerEventData eventData);
        new void OnPointerClick(PointerEventData eventData);
        new void OnPointerUp(PointerEventData eventData);
        new void OnPointerExit(PointerEventData eventData);
    }
}
