// Stand-in for the Unity engine: uGUI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems), no drawing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float preferredWidth { get; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        public string text = "";
        public int fontSize = 14;

        /// <summary>
        /// Estimates half of fontSize per character, unlike Unity, which measures the font's
        /// glyphs.
        /// </summary>
        public float preferredWidth
        {
            get { return (text == null ? 0 : text.Length) * fontSize * 0.5f; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;

        public void SetNativeSize()
        {
            var rt = rectTransform;
            if (texture != null && rt != null)
            {
                rt.sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }
}
