// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (engine, not rebuilt): a drawn UI element's
// colour. Nothing is drawn and no UI raycasts are made, so raycastTarget is not kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>Whether the element takes pointer hits (blocks what is behind it); not kept.</summary>
        public virtual bool raycastTarget
        {
            set { }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
