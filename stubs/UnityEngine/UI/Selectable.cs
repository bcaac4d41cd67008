// Stands in for UnityEngine.UI's controls: Selectable, Button, Toggle, ToggleGroup, Slider, InputField (Click() is a stub-only tap).
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        protected bool Tappable => interactable && enabled && gameObject.activeInHierarchy;
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick ??= new ButtonClickedEvent();

        /// <summary>Stub-only: a tap on the button.</summary>
        public void Click() { if (Tappable) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged => m_OnValueChanged ??= new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                // In a group that cannot be switched off, the last toggle on stays on.
                if (!value && group != null && !group.allowSwitchOff && !group.Toggles.Any(t => t != this && t.m_IsOn)) return;
                m_IsOn = value;
                if (value && group != null) foreach (var t in group.Toggles) if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Stub-only: a tap flips the toggle (an on toggle of a group without switch-off stays on).</summary>
        public void Click() { if (Tappable) isOn = !isOn; }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal Toggle[] Toggles => FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isActiveAndEnabled).ToArray();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MaxValue = 1, m_Value;

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0, m_MaxValue); }
    }

    public class InputField : Selectable { }
}
