// Stand-in for the Unity engine (not the real thing): UI events, buttons, texts and images. Nothing
// is drawn; each element keeps what the game sets, and a button calls its listeners when clicked.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A list of listeners that Invoke calls in the order they were added.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>
        /// Calls every listener; a listener added or removed during the call takes effect next time.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>
    /// A clickable button. Listeners added at run time are not copied by Instantiate: the copy starts
    /// with an empty onClick.
    /// </summary>
    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Private, so Instantiate leaves it out and the copy makes its own.
        private ButtonClickedEvent clickEvent = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clickEvent; }
        }

        /// <summary>A click: calls the listeners when the button is active and enabled.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                clickEvent.Invoke();
            }
        }
    }

    /// <summary>A label.</summary>
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    /// <summary>A picture, with a fill amount held to 0..1.</summary>
    public class Image : Behaviour
    {
        public Sprite sprite;

        private float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        internal override void OnCopied(Component original)
        {
            fill = ((Image)original).fill;
        }
    }
}
