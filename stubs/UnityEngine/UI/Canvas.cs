// Stand-in for Unity's Canvas and CanvasGroup (engine, not rebuilt): a UI root, and a group whose alpha and
// interactable flag apply to the UI under it (interactable is read by Selectable).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        [SerializeField]
        private bool m_Interactable = true;

        /// <summary>Opacity of the group, kept between 0 and 1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        /// <summary>When false, no Selectable under the group can be used.</summary>
        public bool interactable
        {
            get { return m_Interactable; }
        }
    }
}
