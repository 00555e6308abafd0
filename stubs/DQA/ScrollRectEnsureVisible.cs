// Stand-in for the DQA ScrollRectEnsureVisible helper (outside code, not rebuilt): scrolls a ScrollRect so an item sits in the middle of its view.
using UnityEngine;
using UnityEngine.UI;

namespace DQA
{
    /// <summary>
    /// Sits beside a ScrollRect. CenterOnItem moves the ScrollRect's content (its anchoredPosition)
    /// so the item's centre lands on the centre of the view, along the axes the ScrollRect scrolls.
    /// </summary>
    public class ScrollRectEnsureVisible : MonoBehaviour
    {
        public void CenterOnItem(RectTransform target)
        {
            ScrollRect scroll = GetComponent<ScrollRect>();
            if (scroll == null || target == null || scroll.content == null)
            {
                return;
            }
            RectTransform content = scroll.content;
            RectTransform view = scroll.viewport != null ? scroll.viewport : (RectTransform)scroll.transform;

            // Both centres in the content's own space.
            Vector3 itemCentre = content.InverseTransformPoint(target.TransformPoint(target.rect.center));
            Vector3 viewCentre = content.InverseTransformPoint(view.TransformPoint(view.rect.center));
            Vector3 difference = viewCentre - itemCentre;

            Vector3 scale = content.localScale;
            Vector2 position = content.anchoredPosition;
            if (scroll.horizontal)
            {
                position.x += difference.x * scale.x;
            }
            if (scroll.vertical)
            {
                position.y += difference.y * scale.y;
            }
            content.anchoredPosition = position;
        }
    }
}
