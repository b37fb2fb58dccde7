// Stand-in of TextMeshPro, the text of the Unity engine's UI: only the text, nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
