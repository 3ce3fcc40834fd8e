// Stand-in for UnityEngine.UI: the UI parts the app's scripts use, with their state and events.
// Nothing is drawn; the host prints texts, fields, captions and toggles.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.black;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        /// <summary>
        /// SetNativeSize uses the sprite's pixel rect as is and throws on a null sprite, while
        /// Unity scales by pixels per unit and leaves the size alone without a sprite.
        /// </summary>
        public Sprite sprite;

        /// <summary>Sets sizeDelta to the sprite's size.</summary>
        public void SetNativeSize()
        {
            ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Always fires onClick, with none of the active and interactable checks that Unity's
        /// Button makes first.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_isOn;

        /// <summary>onValueChanged fires when the value changes.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn != value)
                {
                    m_isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            IntegerNumber,
            DecimalNumber
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text = string.Empty;
        public ContentType contentType;
        public TouchScreenKeyboardType keyboardType;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_value;

        /// <summary>The child Label.</summary>
        public Text captionText
        {
            get { return transform.Find("Label").GetComponent<Text>(); }
        }

        /// <summary>
        /// A new value updates the caption and fires onValueChanged.
        /// </summary>
        public int value
        {
            get { return m_value; }
            set
            {
                if (value == m_value || options.Count == 0)
                {
                    return;
                }
                m_value = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                captionText.text = options[m_value].text;
                onValueChanged.Invoke(m_value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        /// <summary>
        /// Copies the child Template as child "Dropdown List", adding to its Viewport/Content one
        /// copy of that content's first child per option.
        /// </summary>
        public void Show()
        {
            if (transform.Find("Dropdown List") != null)
            {
                return;
            }
            var list = Object.Instantiate(transform.Find("Template").gameObject);
            list.name = "Dropdown List";
            list.transform.SetParent(transform, false);
            var content = list.transform.Find("Viewport/Content");
            var item = content.GetChild(0).gameObject;
            item.SetActive(false);
            list.SetActive(true);
            for (int i = 0; i < options.Count; i++)
            {
                // The item copies get no click listener here, so tapping one selects nothing,
                // unlike Unity, where each item's toggle sets the value.
                var copy = Object.Instantiate(item);
                copy.name = "Item " + i + ": " + options[i].text;
                copy.transform.SetParent(content, false);
                copy.transform.Find("Item Label").GetComponent<Text>().text = options[i].text;
                copy.SetActive(true);
            }
        }

        public void Hide()
        {
            var list = transform.Find("Dropdown List");
            if (list != null)
            {
                Object.Destroy(list.gameObject);
            }
        }
    }

    /// <summary>Drag events move the content by the delta.</summary>
    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Moves content by the raw delta, with none of the bounds, elasticity, inertia or axis
            // settings that Unity's ScrollRect applies.
            content.localPosition = content.localPosition + new Vector3(eventData.delta.x, eventData.delta.y, 0);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }
}
