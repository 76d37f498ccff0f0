// Stand-in for the Unity engine's UI widgets: they hold what is shown; nothing is drawn. A click is
// the host calling the handler that the scene wires to the widget.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Dropdown : Selectable
    {
        public List<string> options = new List<string>();
        public Text captionText;
        int m_Value;

        public int value
        {
            get { return m_Value; }
            set { m_Value = System.Math.Max(0, System.Math.Min(value, options.Count - 1)); }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        public void AddOptions(List<string> newOptions)
        {
            options.AddRange(newOptions);
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = options.Count > 0 ? options[m_Value] : "";
            }
        }
    }
}
