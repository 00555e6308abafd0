/*
 * Lets m_ObjectToDrag slide horizontally with the pointer inside a band centred on
 * m_BackgroundToDrag, and snaps it to one edge of the band on release. Start computes the limits
 * first, then attaches Drag and EndDrag handlers through a new EventTrigger. Both handlers change
 * only the x position and keep y and z. The pointer's screen x is compared directly with the
 * transforms' x values.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SDragComponent : MonoBehaviour
{
    public GameObject m_ObjectToDrag;
    public GameObject m_BackgroundToDrag;

    /// <summary>
    /// Index 0 is the left limit and index 1 the right.
    /// </summary>
    private float[] m_LimitDraggableObject;
    private float[] m_LimitAutoPositioning;
    // Start is called before the first frame update
    void Start()
    {
        // Must run before the handlers are attached, since both read these arrays.
        initializeObjectDraggable();

       EventTrigger eventTrigger = m_ObjectToDrag.AddComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Drag,
            callback = new EventTrigger.TriggerEvent()
        };
        UnityEngine.Events.UnityAction<BaseEventData> callback = new UnityEngine.Events.UnityAction<BaseEventData>(drag);

        entry.callback.AddListener(callback);

        EventTrigger.Entry endDragEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.EndDrag,
            callback = new EventTrigger.TriggerEvent()
        };

        UnityEngine.Events.UnityAction<BaseEventData> callbackEndDrag = new UnityEngine.Events.UnityAction<BaseEventData>(endDrag);
        endDragEntry.callback.AddListener(callbackEndDrag);


        eventTrigger.triggers.Add(entry);
        eventTrigger.triggers.Add(endDragEntry);
    }

    private void initializeObjectDraggable()
    {
        m_LimitDraggableObject = new float[2];
        // The object's starting offset from the background sets the half-width. For example, a
        // background at x 400 and an object at x 300 give a width of 100 and limits of 300..500.
        float iconWidth = Mathf.Abs(m_BackgroundToDrag.transform.position.x - m_ObjectToDrag.transform.position.x);
        float leftLimit = m_BackgroundToDrag.transform.position.x - iconWidth;
        float rightLimit = m_BackgroundToDrag.transform.position.x + iconWidth;
        m_LimitDraggableObject[0] = leftLimit;
        m_LimitDraggableObject[1] = rightLimit;


        m_LimitAutoPositioning = new float[2];
        // Both limits equal the background's centre, so the release point picks a side.
        float leftAutoPositioningLimit = m_BackgroundToDrag.transform.position.x;
        float rightAutoPositioningLimit = m_BackgroundToDrag.transform.position.x;
        m_LimitAutoPositioning[0] = leftAutoPositioningLimit;
        m_LimitAutoPositioning[1] = rightAutoPositioningLimit;
    }

    public void endDrag(BaseEventData baseEvent)
    {
        Vector3 mouseXY = Input.mousePosition;

        // With the example limits, a release at x 380 snaps to 300, and one at x 400 or more snaps
        // to 500.
        if (mouseXY.x < m_LimitAutoPositioning[0])
        {
            m_ObjectToDrag.transform.position = new Vector3(m_LimitDraggableObject[0], m_ObjectToDrag.transform.position.y, m_ObjectToDrag.transform.position.z);
        }
        else if(mouseXY.x >= m_LimitAutoPositioning[1])
        {
            m_ObjectToDrag.transform.position = new Vector3(m_LimitDraggableObject[1], m_ObjectToDrag.transform.position.y, m_ObjectToDrag.transform.position.z);

        }
    }

    public void drag(BaseEventData baseEvent)
    {
        Vector3 mouseXY = Input.mousePosition;

        // The left limit is exclusive and the right inclusive. When the pointer is outside the
        // band, the object stays where it was last moved.
        if (mouseXY.x > m_LimitDraggableObject[0] && mouseXY.x <= m_LimitDraggableObject[1]) {
            m_ObjectToDrag.transform.position = new Vector3(mouseXY.x, m_ObjectToDrag.transform.position.y, m_ObjectToDrag.transform.position.z);
        }
    }
}
