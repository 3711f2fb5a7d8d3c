// Stand-in for Unity's UnityEngine.UI.InputField (no keyboard): the typed text kept as state.

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
