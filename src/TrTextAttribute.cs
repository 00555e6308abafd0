using UnityEngine;

/// <summary>
/// Marks a data field as translatable text (its value is a translation key). Marker only; it has
/// no members.
/// </summary>
public class TrTextAttribute : PropertyAttribute
{

}
