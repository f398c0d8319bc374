// Stand-in for Unity's UnityEngine.UI.Selectable, Button, Slider and Toggle (keep their values), not the real package.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        // Makes this the selected object: the previous one gets OnDeselect, this one OnSelect.
        public virtual void Select() => EventSystem.Select(gameObject, new BaseEventData(EventSystem.current));

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        // Runtime listeners only, so it is not copied to clones.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A click as Unity delivers it: onClick runs when the button is active and enabled.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, false); } }
        public float value { get => m_Value; set => Set(value, true); }
        public SliderEvent onValueChanged { get; } = new SliderEvent();

        // Clamped to [0, maxValue]; onValueChanged runs when a set changes it.
        private void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, 0f, m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
