// Stand-in for the Unity engine's UI components (UnityEngine.UI): Image, Text, Button, Slider,
// ScrollRect. They hold their state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public Type type;
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Nothing here fires onClick; Unity's Button invokes it on a pointer click when it is
        /// interactable.
        /// </summary>
        public Button.ButtonClickedEvent onClick = new Button.ButtonClickedEvent();
        public bool interactable = true;
        public Image image;
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;
        public Slider.SliderEvent onValueChanged = new Slider.SliderEvent();
        public class SliderEvent : UnityEvent<float> { }
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
