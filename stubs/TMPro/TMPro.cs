// Stand-in for TextMeshPro's TMPro namespace: TMP_Text (a text graphic holding what the game sets)
// and TMP_InputField (typed text that fires onValueChanged when it changes).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    /// <summary>Typed text, as the UI input field holds it.</summary>
    public class TMP_InputField : InputField
    {
    }
}
