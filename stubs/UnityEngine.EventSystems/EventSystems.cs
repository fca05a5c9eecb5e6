// Stand-in for Unity's event system types that the game implements: the pointer and drag handler
// interfaces, the pointer event data they receive, and UIBehaviour (the base of the UI components).
// Nothing raycasts: the host or a test calls a handler with a PointerEventData it fills itself.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>Current pointer position, in screen pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
