// Stand-in for Unity's UnityEngine.UI.Text (engine host program; not rebuilt, plain working
// replacement). Nothing is drawn. The preferred sizes use a simple font metric in place of the font's
// glyphs: a character is 0.5 * fontSize wide, a line is 1.2 * fontSize * m_LineSpacing high.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        /// <summary>Width of one character, as a share of the font size.</summary>
        public const float CharWidthPerFontSize = 0.5f;

        /// <summary>Height of one line, as a share of the font size.</summary>
        public const float LineHeightPerFontSize = 1.2f;

        private static readonly Regex s_RichTextTags =
            new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private float m_LineSpacing = 1f;

        /// <summary>The string shown; never null (setting null gives "").</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { m_MaxSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        /// <summary>The width the text needs without wrapping: its longest line.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in VisibleText().Split('\n'))
                    widest = Mathf.Max(widest, LineWidth(line, m_FontSize));
                return widest;
            }
        }

        /// <summary>The height the text needs, wrapped to the rect's width when m_HorizontalOverflow is Wrap.</summary>
        public virtual float preferredHeight
        {
            get
            {
                string shown = VisibleText();
                if (shown.Length == 0)
                    return 0f;
                float wrapWidth = 0f;
                if (m_HorizontalOverflow == HorizontalWrapMode.Wrap)
                {
                    RectTransform rt = rectTransform;
                    if (rt != null)
                        wrapWidth = rt.rect.width;
                }
                int lines = CountLines(shown, m_FontSize, wrapWidth);
                return lines * m_FontSize * LineHeightPerFontSize * m_LineSpacing;
            }
        }

        public override Texture mainTexture
        {
            get { return whiteTexture; }
        }

        // The text as shown: rich-text tags removed when rich text is on.
        private string VisibleText()
        {
            string s = m_Text ?? string.Empty;
            s = s.Replace("\r\n", "\n");
            if (m_RichText)
                s = s_RichTextTags.Replace(s, string.Empty);
            return s;
        }

        private static float LineWidth(string line, int size)
        {
            return line.Length * CharWidthPerFontSize * size;
        }

        // Lines after word wrapping to wrapWidth (0 or less: no wrapping). A word wider than the rect is
        // broken across lines.
        private static int CountLines(string shown, int size, float wrapWidth)
        {
            int total = 0;
            float charWidth = CharWidthPerFontSize * size;
            foreach (string paragraph in shown.Split('\n'))
            {
                if (wrapWidth <= 0f || charWidth <= 0f)
                {
                    total++;
                    continue;
                }
                int maxChars = Mathf.Max(1, (int)System.Math.Floor(wrapWidth / charWidth + 1e-4));
                int lines = 1;
                int used = 0;
                foreach (string word in paragraph.Split(' '))
                {
                    int len = word.Length;
                    int needed = used == 0 ? len : used + 1 + len;
                    if (needed <= maxChars)
                    {
                        used = needed;
                        continue;
                    }
                    if (used > 0)
                    {
                        lines++;
                        used = 0;
                    }
                    while (len > maxChars)
                    {
                        lines++;
                        len -= maxChars;
                    }
                    used = len;
                }
                total += lines;
            }
            return total;
        }
    }
}
