// Stand-in for Unity's UnityEngine.UI.Text (engine, not rebuilt): a label's string and colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        /// <summary>The shown string; null is kept as an empty string, as the engine does.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
