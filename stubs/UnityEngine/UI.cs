// Stand-in for the Unity engine's UnityEngine.UI (Text, Image, Dropdown, InputField, Slider) and
// UnityEngine.EventSystems (the pointer handlers): state only, no rendering.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform { get; } = new RectTransform();
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        private int current;

        /// <summary>Kept within the options, and left as it is while there are none, as Unity's is.</summary>
        public int value
        {
            get => current;
            set { if (options.Count > 0) current = System.Math.Clamp(value, 0, options.Count - 1); }
        }

        public void AddOptions(List<string> options) =>
            this.options.AddRange(options.Select(o => new OptionData { text = o }));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
