// Stand-in for Unity's UnityEngine.UI.Text: a UI label (text, alignment, font size, best fit). Nothing is drawn;
// cachedTextGenerator measures the text with an estimated glyph size (see TextGenerator.cs).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] protected TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] protected int m_FontSize = 14;
        [SerializeField] protected bool m_BestFit;
        [SerializeField] protected int m_MinSize = 10;
        [SerializeField] protected int m_MaxSize = 40;

        readonly TextGenerator generator = new TextGenerator();

        /// <summary>As in Unity, null is stored as "".</summary>
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public bool resizeTextForBestFit { get => m_BestFit; set => m_BestFit = value; }
        public int resizeTextMinSize { get => m_MinSize; set => m_MinSize = value; }
        public int resizeTextMaxSize { get => m_MaxSize; set => m_MaxSize = value; }

        /// <summary>The generator holding the last layout of this text (laid out again on each read).</summary>
        public TextGenerator cachedTextGenerator
        {
            get
            {
                var rt = rectTransform;
                var size = rt != null ? new Vector2(rt.rect.width, rt.rect.height) : Vector2.zero;
                generator.Populate(m_Text, m_FontSize, m_BestFit, m_MinSize, m_MaxSize, size);
                return generator;
            }
        }
    }
}
