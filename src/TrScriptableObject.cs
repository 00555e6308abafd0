using UnityEngine;

/// <summary>
/// Base of the data assets whose fields carry [TrText] translation keys. It adds no members; the
/// assets read their keys through Translation.
/// </summary>
public abstract class TrScriptableObject : ScriptableObject
{

}
