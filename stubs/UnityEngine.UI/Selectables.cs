// Stand-in for Unity's UI controls: Selectable (interactable, the target graphic), Button (onClick)
// and Toggle (isOn; setting a new value raises onValueChanged, as in Unity). A click reaches them
// through OnPointerClick, which the host or a test calls; it does nothing while the control is
// inactive or not interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>The graphic the control tints. Unset, it is the Graphic on the same object,
        /// as the editor sets it when the control is added.</summary>
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            isOn = !isOn;
        }
    }
}
