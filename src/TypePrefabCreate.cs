/// <summary>
/// Kind of prefab an STrigger belongs to, passed back with its MyTrigger event. The scripts only
/// store and forward it and name no value, so only the default exists.
/// </summary>
public enum TypePrefabCreate
{
    TPC_NONE
}
