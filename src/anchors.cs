/*
 * At Start, gives every descendant of m_Canvas anchor-based layout. Each one's anchors are set to
 * its rectangle as fractions of its parent's size, and its offsets are zeroed, so it stretches
 * with the parent.
 */
using UnityEngine;

public class anchors : MonoBehaviour
{
    public GameObject m_Canvas;
    public GameObject m_Image;

    void Start()
    {
        getCanvasChildren();
    }

    private void recolocateAnchors(GameObject obj)
    {
        RectTransform parent = obj.transform.parent.GetComponent<RectTransform>();

        // The parent's pivot moves to the bottom-left corner while measuring and is set back to
        // the centre afterwards.
        parent.pivot = new Vector2(0, 0);

        float xPos = Mathf.Abs(obj.GetComponent<RectTransform>().localPosition.x) + obj.GetComponent<RectTransform>().rect.x;
        float yPos = Mathf.Abs(obj.GetComponent<RectTransform>().localPosition.y) + obj.GetComponent<RectTransform>().rect.y;
        float width = obj.GetComponent<RectTransform>().rect.width;
        float height = obj.GetComponent<RectTransform>().rect.height;

        // The *100 and /100 cancel, leaving a plain fraction: x 200 in a 1000-wide parent gives
        // 0.2.
        float xMin = (xPos * 100 / parent.rect.width) / 100;
        float yMin = (yPos * 100 / parent.rect.height) / 100;
        float xMax = ((xPos + width) * 100 / parent.rect.width) / 100;
        float yMax = ((yPos + height) * 100 / parent.rect.height) / 100;

        obj.GetComponent<RectTransform>().anchorMax = new Vector2(xMax, yMax);
        obj.GetComponent<RectTransform>().anchorMin = new Vector2(xMin, yMin);
        obj.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        obj.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

        parent.pivot = new Vector2(0.5f, 0.5f);
    }

    private void getCanvasChildren()
    {
        // The result includes m_Canvas's own Transform, which the loop skips.
        Transform[] allChildren = m_Canvas.GetComponentsInChildren<Transform>();

        Debug.Log(allChildren.Length);

        foreach (Transform child in allChildren)
        {
            Debug.Log(child.name);

            GameObject go = child.gameObject;

            if (go != m_Canvas)
                recolocateAnchors(go);
        }
    }


    void Update()
    {           
    }

}
