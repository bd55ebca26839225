// Stand-in for TextMesh Pro: a label keeps its text and colour; a dropdown keeps its options and value
// and raises onValueChanged when the value changes. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
        public Color faceColor { get; set; } = Color.white;
    }

    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        private int _value;

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>Whether the option list is open.</summary>
        public bool IsExpanded { get; private set; }

        /// <summary>Kept within the options; raises onValueChanged when it changes.</summary>
        public int value
        {
            get => _value;
            set
            {
                var clamped = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                IsExpanded = false;
                onValueChanged.Invoke(_value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }

        public void AddOptions(List<string> optionTexts)
        {
            foreach (var text in optionTexts)
            {
                options.Add(new OptionData(text));
            }
        }

        /// <summary>Opens the option list.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            IsExpanded = true;
        }
    }
}
