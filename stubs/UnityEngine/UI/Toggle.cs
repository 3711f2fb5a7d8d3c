// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup (no renderer): on/off state, its change event and the group that keeps one toggle on.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_IsOn;
        ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) { m_Group.UnregisterToggle(this); }
            if (setMemberValue) { m_Group = newGroup; }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (m_IsOn) { newGroup.NotifyToggleOn(this); }
            }
        }

        // In an active group that allows no switch-off, the last toggle on stays on (and reports on).
        void Set(bool value)
        {
            if (m_IsOn == value) { return; }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            m_OnValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) { return; }
            if (!IsActive() || !IsInteractable()) { return; }
            isOn = !isOn;
        }
    }

    /// <summary>
    /// Unlike Unity's ToggleGroup, this one never turns a toggle on by itself when it starts with
    /// all off and switch-off disallowed.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        /// <summary>
        /// Always false in this stub, as it has no setter; Unity's can be set.
        /// </summary>
        public bool allowSwitchOff { get; }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) { m_Toggles.Add(toggle); }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        // Turns every other toggle of the group off, each reporting its change.
        public void NotifyToggleOn(Toggle toggle)
        {
            // Unity first throws ArgumentException when the toggle is not in the group; this stub
            // skips that check.
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle) { other.isOn = false; }
            }
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t.isOn);
        }
    }
}
