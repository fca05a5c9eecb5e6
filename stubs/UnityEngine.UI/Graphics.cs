// Stand-in for Unity's UI graphics: Graphic (colour, raycast target, RectTransform), Text, Image
// and RawImage. The fields keep their values; nothing is drawn. Text measures its preferred width
// from the character count and font size, as no font is loaded.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        /// <summary>No font is loaded: each character counts half the font size.</summary>
        public virtual float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }
}
