using UnityEngine;

/// <summary>
/// On a room prop (tag Prop_00 to Prop_08): a tap sends the pet to the prop and its action.
/// </summary>
public class PropTap : MonoBehaviour
{
    void OnMouseDown()
    {
        // Standard is found only while the pet is shown, so a tap during an action does nothing.
        Standard standard = FindObjectOfType<Standard>();
        if (standard != null)
        {
            standard.goToAction(transform.position.x, gameObject.tag);
        }
    }
}
