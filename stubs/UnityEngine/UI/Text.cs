// Stand-in for Unity's UnityEngine.UI.Text (no renderer) and the UnityEngine.FontStyle and TextAnchor enums: the label's content and look kept as state.

namespace UnityEngine
{
    /// <summary>
    /// This stub's FontStyle has only Normal; Unity's also has Bold, Italic and BoldAndItalic.
    /// </summary>
    public enum FontStyle
    {
        Normal = 0
    }

    public enum TextAnchor
    {
        UpperLeft = 0
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;
        Font m_Font;
        int m_FontSize = 14;
        FontStyle m_FontStyle = FontStyle.Normal;
        TextAnchor m_Alignment = TextAnchor.UpperLeft;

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

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }
    }
}
