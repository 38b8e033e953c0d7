// Stand-in for UnityEngine.UI.Text: keeps its text, colour and font size, and estimates its preferred size; nothing is drawn.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private static readonly Regex RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");
        private string m_Text = string.Empty;

        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        // no font here: a plain estimate, half the font size for narrow characters and the full size for wide (CJK) ones
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Shown().Split('\n'))
                {
                    widest = Mathf.Max(widest, Width(line));
                }
                return widest;
            }
        }

        public float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0)
                {
                    return 0f;
                }
                // Unity wraps at the laid-out rect width; this stub uses sizeDelta.x, which
                // matches it only when the anchors meet.
                float width = rectTransform.sizeDelta.x;
                int lines = 0;
                foreach (string line in Shown().Split('\n'))
                {
                    lines++;
                    float x = 0f;
                    foreach (char c in line)
                    {
                        float w = CharWidth(c);
                        // Breaks at any character; Unity breaks between words, and only when
                        // horizontal overflow wraps.
                        if (x > 0f && x + w > width)
                        {
                            lines++;
                            x = 0f;
                        }
                        x += w;
                    }
                }
                return lines * fontSize * 1.15f * lineSpacing;
            }
        }

        private string Shown()
        {
            return supportRichText ? RichTextTag.Replace(m_Text, string.Empty) : m_Text;
        }

        private float Width(string line)
        {
            float w = 0f;
            foreach (char c in line)
            {
                w += CharWidth(c);
            }
            return w;
        }

        private float CharWidth(char c)
        {
            return c >= '\u2E80' ? fontSize : fontSize * 0.5f;
        }
    }
}
