using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads whole screens by name. Plain singleton: it needs no GameObject.
/// </summary>
public class SScenesManager
{
    private static SScenesManager instance = null;

    /// <summary>
    /// Scene paths indexed by (int)SceneNames, in the same order as that enum.
    /// </summary>
    private static readonly string[] m_ScenePaths = {
        "Assets/Scenes/Main.unity",
        "Assets/Scenes/Clothes.unity",
        "Assets/Scenes/UIStars.unity",
        "Assets/Scenes/UIMarket.unity",
        "Assets/Scenes/UIGems.unity",
        "Assets/Scenes/UICardGame.unity",
        "Assets/Scenes/VideoYoutube.unity"
    };

    public static SScenesManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SScenesManager();
        }
        return instance;
    }

    /// <summary>
    /// Loads the scene alone (Single mode): the objects of the scenes loaded before are destroyed,
    /// except those kept with DontDestroyOnLoad.
    /// </summary>
    public void PushScene(SceneNames scene)
    {
        string path = m_ScenePaths[(int)scene];
        Debug.Log("PushScene " + path);
        SceneManager.LoadScene(path);
    }
}
