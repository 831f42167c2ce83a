// Stand-in for TextMeshPro's TMPro namespace: TMP_Text (a text graphic holding what the game sets)
// and TMP_InputField (typed text that fires onValueChanged when it changes).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField]
        string current = "";

        /// <summary>The typed text; a change fires onValueChanged.</summary>
        public string text
        {
            get { return current; }
            set
            {
                string v = value ?? "";
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
