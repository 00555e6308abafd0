/// <summary>
/// Scenes loaded by path. SScenesManager.PushScene maps each to its scene path.
/// </summary>
public enum SceneNames
{
    SN_MAIN,
    SN_CLOTHES,
    SN_UISTARS,
    SN_UIMARKET,
    SN_UIGEMS,
    SN_UICARDGAME,
    SN_VIDEOYOUTUBE
}
