// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, ToggleGroup, Slider,
// Dropdown and InputField. Each holds its state and fires its event when the value changes, as
// Unity does; runtime listeners are not copied by Instantiate.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>A button holds whether it can be tapped; the player's call is the tap.</summary>
    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
        bool on;

        /// <summary>A change fires onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>No view puts a toggle in a group, so a group holds none to turn off.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        public void SetAllTogglesOff(bool sendCallback = true)
        {
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        [SerializeField]
        float current;

        /// <summary>Kept within minValue..maxValue; a change fires onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Math.Max(minValue, Math.Min(maxValue, value));
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        /// <summary>The label that shows the chosen entry.</summary>
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField]
        int current;

        /// <summary>The chosen entry's index, kept within the options; a change shows it and fires onValueChanged.</summary>
        public int value
        {
            get { return current; }
            set
            {
                int v = Math.Max(0, Math.Min(options.Count - 1, value));
                if (v == current)
                    return;
                current = v;
                ShowValue();
                onValueChanged.Invoke(v);
            }
        }

        void ShowValue()
        {
            if (captionText != null)
                captionText.text = current < options.Count ? options[current].text : "";
        }
    }

    public class InputField : Selectable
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
