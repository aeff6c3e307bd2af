// Stand-in for the Unity engine: the uGUI controls the program uses (Button, InputField, Dropdown).
// They keep their state; a Button is clicked through the EventSystem (press and release on it).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }

        /// <summary>A copy has its own click event: listeners added at run time are not copied.</summary>
        internal override Component CloneFor(GameObject g)
        {
            var c = (Button)base.CloneFor(g);
            c.onClick = new ButtonClickedEvent();
            return c;
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    /// <summary>A drop-down list: its options, the chosen one, and the caption Text showing it.</summary>
    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text { get; set; }
            public OptionData(string text) { this.text = text; }
        }

        Text caption;
        int chosen;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        /// <summary>The Text that shows the chosen option (a child "Label", made when none was set).</summary>
        public Text captionText
        {
            get
            {
                if (caption == null)
                {
                    var label = new GameObject("Label", typeof(RectTransform));
                    label.transform.SetParent(transform, false);
                    caption = label.AddComponent<Text>();
                    RefreshShownValue();
                }
                return caption;
            }
            set { caption = value; RefreshShownValue(); }
        }

        public void RefreshShownValue()
        {
            if (caption != null) caption.text = chosen < options.Count ? options[chosen].text : "";
        }

        public void AddOptions(List<string> options)
        {
            foreach (string o in options) this.options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            chosen = 0;
            RefreshShownValue();
        }
    }
}
