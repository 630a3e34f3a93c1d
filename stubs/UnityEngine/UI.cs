// Stand-in for Unity's UI and TextMesh Pro: images, sliders and text that keep their values.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        internal static Slider selected;
        public float minValue, maxValue = 1;
        public Action<float> onValueChanged;
        float current;

        public float value
        {
            get => current;
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged?.Invoke(current);
                }
            }
        }

        // the selected slider takes the arrow keys while its object is active
        public void Select()
        {
            selected = this;
        }
    }
}

namespace UnityEngine.Playables
{
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
