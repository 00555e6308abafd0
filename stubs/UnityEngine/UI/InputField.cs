// Stand-in for Unity's UnityEngine.UI.InputField (engine, not rebuilt): the typed text; no keyboard here, the
// host or a test sets text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
