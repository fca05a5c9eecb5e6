// Stand-in for Unity's UI layout and canvas components: ScrollRect, CanvasScaler,
// GraphicRaycaster, the horizontal and vertical layout groups and ContentSizeFitter. Their
// settings keep their values; nothing is laid out, scrolled or raycast.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] float m_MatchWidthOrHeight;

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }

    public class GraphicRaycaster : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] float m_Spacing;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class ContentSizeFitter : UIBehaviour { }
}
