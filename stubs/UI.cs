// Stand-in for Unity's UI packages: UGUI (Text, Dropdown, Slider), TextMesh Pro (TextMeshProUGUI) and
// UI Toolkit's namespace. They hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }

            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.UIElements
{
    // PauseController imports this namespace and calls nothing in it.
    internal static class ImportedOnly
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
