// Plain stand-in for the Unity engine's UI slider and TextMeshPro text (not the engines
// themselves): the values they would draw.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue;
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
