// Stand-in for Unity's UnityEngine.UI.Selectable and Button (no renderer): interactable state and click handling as Unity's event system delivers it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // A selectable made in the editor takes the Image beside it as its target graphic.
        public Graphic targetGraphic
        {
            get
            {
                // Unity's getter only returns the field; this stub fills an empty one from
                // GetComponent when read.
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Graphic>();
                }
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Image>();
                }
                return m_TargetGraphic;
            }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Unlike Unity's, this ignores CanvasGroups above the object; only the flag counts.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) { return; }
            Press();
        }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) { return; }
            m_OnClick.Invoke();
        }
    }
}
