// Stand-in for UnityEngine.UI.Text: the shown string and its text settings (nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }
    }
}
