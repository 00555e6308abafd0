// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine, not rebuilt): moves its content inside the viewport
// by drag or by normalized position, kept within the content's bounds (the engine's Clamped movement).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The content is taken to sit with its top-left corner at the viewport's top-left when scrolled to the
    /// left/top, so content.anchoredPosition.x runs from 0 to -(content width - view width) as the horizontal
    /// position goes 0 to 1, and anchoredPosition.y from (content height - view height) to 0 as the vertical
    /// position goes 0 (bottom) to 1 (top). Screen units are taken as canvas units (scale 1).
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private RectTransform m_Viewport;

        // Position kept while the content does not overflow the view (or there is no content).
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        private bool m_Dragging;
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStartPosition;

        public RectTransform content
        {
            get { return m_Content; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
        }

        public Vector2 normalizedPosition
        {
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        /// <summary>0 scrolled fully left, 1 fully right.</summary>
        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        private RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : GetComponent<RectTransform>(); }
        }

        /// <summary>How much of the content lies outside the view along an axis (0 if it fits).</summary>
        private float HiddenLength(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            RectTransform view = viewRect;
            float viewSize = view == null ? 0f : (axis == 0 ? view.rect.width : view.rect.height);
            float contentSize = axis == 0 ? m_Content.rect.width : m_Content.rect.height;
            return Mathf.Max(0f, contentSize - viewSize);
        }

        private float GetNormalizedPosition(int axis)
        {
            float hidden = HiddenLength(axis);
            if (hidden <= 0f)
            {
                return m_NormalizedPosition[axis];
            }
            Vector2 position = m_Content.anchoredPosition;
            float value = axis == 0 ? -position.x / hidden : 1f - position.y / hidden;
            return Mathf.Clamp01(value);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            value = Mathf.Clamp01(value);
            m_NormalizedPosition[axis] = value;
            float hidden = HiddenLength(axis);
            if (hidden <= 0f)
            {
                return;
            }
            Vector2 position = m_Content.anchoredPosition;
            if (axis == 0)
            {
                position.x = -value * hidden;
            }
            else
            {
                position.y = (1f - value) * hidden;
            }
            m_Content.anchoredPosition = position;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content == null)
            {
                return;
            }
            m_PointerStart = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        /// <summary>Moves the content with the pointer on the enabled axes, within the content's bounds.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 position = m_Content.anchoredPosition;
            if (m_Horizontal)
            {
                float x = m_ContentStartPosition.x + (eventData.position.x - m_PointerStart.x);
                position.x = Mathf.Clamp(x, -HiddenLength(0), 0f);
            }
            if (m_Vertical)
            {
                float y = m_ContentStartPosition.y + (eventData.position.y - m_PointerStart.y);
                position.y = Mathf.Clamp(y, 0f, HiddenLength(1));
            }
            m_Content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }
    }
}
