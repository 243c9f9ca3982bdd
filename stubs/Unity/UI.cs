// Stand-in for Unity's UI packages: events, pointer handlers, UI graphics, TextMesh Pro text and
// input fields, and the UI Extensions line renderer, with only the members the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners run from a copied array in the order added, so one added during a call waits for
    /// the next Invoke; the input field copies new text to its text component and scrollbar before
    /// its listeners run.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Runs every listener on any click, where Unity's Button ignores all but the left button
        /// and does nothing while inactive or not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class Scrollbar : Behaviour
    {
        private float current;

        // Kept within 0..1, as the engine does.
        public float value
        {
            get => current;
            set => current = Mathf.Clamp01(value);
        }

        /// <summary>
        /// A plain field here with no clamping, unlike Unity, whose size setter keeps it within
        /// 0..1.
        /// </summary>
        public float size = 1f;
    }

    public static class LayoutRebuilder
    {
        // Layout is computed on demand here, so there is nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Graphic
    {
        public Vector2[] Points = { Vector2.zero };
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class TMP_Text : Graphic
    {
        public const float LineHeight = 29.344f;

        public string text = "";

        /// <summary>
        /// A fixed height per line with no font or wrapping, where TextMesh Pro measures the
        /// laid-out text.
        /// </summary>
        public float preferredHeight => text.Split('\n').Length * LineHeight;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>
    /// Setting text fires onValueChanged when it changes, shows it in textComponent and sizes the
    /// vertical scrollbar.
    /// </summary>
    public class TMP_InputField : Behaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public class SelectionEvent : UnityEvent<string> { }

        public enum ContentType { Standard, IntegerNumber }

        private string current = "";
        private int caret;

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public SelectionEvent onDeselect = new SelectionEvent();
        public bool interactable = true;
        public bool readOnly;
        public ContentType contentType;
        public TMP_Text textComponent;
        public RectTransform textViewport;
        public Scrollbar verticalScrollbar;

        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (value == current)
                {
                    return;
                }
                current = value;
                if (textComponent != null)
                {
                    textComponent.text = value;
                }
                if (verticalScrollbar != null)
                {
                    // The handle is the share of the text that the viewport shows, as the engine sizes it.
                    verticalScrollbar.size = Math.Min(1f, textViewport.rect.height / textComponent.preferredHeight);
                }
                onValueChanged.Invoke(value);
            }
        }

        public int caretPosition
        {
            get => Math.Min(caret, current.Length);
            set => caret = Math.Clamp(value, 0, current.Length);
        }
    }
}
