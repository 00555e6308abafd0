using UnityEngine;

/// <summary>
/// The wardrobe's model of the pet: one outfit child per disguise. changeCharacter shows the
/// child at the disguise's resource_index and hides the others, as Standard.changeCharacter does.
/// </summary>
public class ClothesPocoyo : MonoBehaviour
{
    public void changeCharacter(int resource_index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == resource_index);
        }
    }
}
