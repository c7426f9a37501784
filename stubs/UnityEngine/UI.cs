// Stand-in for Unity's UI and event-system types: they hold state only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() { return interactable && enabled; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        public bool isFocused { get; private set; }
        public void ActivateInputField() { isFocused = true; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        /// <summary>
        /// Stored as given, without the clamping to the option range and the caption refresh that
        /// Unity's Dropdown does when value is set.
        /// </summary>
        public int value { get; set; }
        public string shownText { get; private set; } = "";

        public void ClearOptions() { options.Clear(); value = 0; }
        public void AddOptions(List<string> newOptions) { options.AddRange(newOptions.Select(o => new OptionData(o))); }
        public void RefreshShownValue() { shownText = value < options.Count ? options[value].text : ""; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class StandaloneInputModule : Behaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
