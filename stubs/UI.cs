// Stand-in for Unity's UI widgets (UnityEngine.UI): Button, Text, Image and InputField, holding the state the game sets and the host shows.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;

        // Each button has its own listeners: a copy made by Instantiate starts with none, as in Unity,
        // where listeners added by code are not copied.
        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;

        float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
