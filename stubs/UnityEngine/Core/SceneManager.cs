// Stand-in for Unity's UnityEngine.SceneManagement (engine, not rebuilt): scenes hold no data here; loading
// one raises sceneLoaded, through which the host builds the scene's objects. Loads happen at the end of the
// frame, as in Unity; Single destroys the objects of the scenes loaded before, except DontDestroyOnLoad ones.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public string path
        {
            get { return SceneManager.Info(m_Handle) == null ? "" : SceneManager.Info(m_Handle).Path; }
        }

        public string name
        {
            get { return m_Handle == Host.DontDestroyScene ? "DontDestroyOnLoad" : Path.GetFileNameWithoutExtension(path); }
        }

        public int buildIndex
        {
            get { return Host.BuildScenes.IndexOf(path); }
        }

        public bool isLoaded
        {
            get { return SceneManager.Info(m_Handle) != null && SceneManager.Info(m_Handle).Loaded; }
        }

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return Host.LiveObjects().Where(g => g.transform.parent == null && g.m_Scene == h).ToArray();
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).m_Handle == m_Handle;
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo
        {
            public string Path;
            public bool Loaded;
        }

        private static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        private static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();
        private static int s_NextHandle;
        private static int s_Active;
        internal static int SceneForNewObjects;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ResetScenes()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Scenes[Host.DontDestroyScene] = new SceneInfo { Path = "DontDestroyOnLoad", Loaded = true };
            s_Active = ++s_NextHandle;
            s_Scenes[s_Active] = new SceneInfo { Path = "Untitled", Loaded = true };
            SceneForNewObjects = s_Active;
        }

        /// <summary>Drops every handler of sceneLoaded (the host's, between runs).</summary>
        public static void ClearHandlers()
        {
            sceneLoaded = null;
        }

        internal static SceneInfo Info(int handle)
        {
            SceneInfo info;
            return s_Scenes.TryGetValue(handle, out info) ? info : null;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (KeyValuePair<int, SceneInfo> s in s_Scenes)
            {
                if (s.Value.Loaded && (new Scene(s.Key).name == name || s.Value.Path == name))
                {
                    return new Scene(s.Key);
                }
            }
            return new Scene(0);
        }

        private static string PathOf(string nameOrPath)
        {
            if (nameOrPath.Contains("/"))
            {
                return nameOrPath;
            }
            string found = Host.BuildScenes.FirstOrDefault(p => Path.GetFileNameWithoutExtension(p) == nameOrPath);
            // A name missing from the build list still loads here, under a made-up path in
            // Assets/Scenes, whereas Unity logs an error and loads nothing.
            return found ?? "Assets/Scenes/" + nameOrPath + ".unity";
        }

        private static string PathOf(int buildIndex)
        {
            // An index outside the build list also loads here, as a scene named Scene followed by
            // the index, where Unity reports an error instead.
            return buildIndex >= 0 && buildIndex < Host.BuildScenes.Count ? Host.BuildScenes[buildIndex] : "Scene" + buildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(PathOf(sceneName), mode));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(PathOf(sceneBuildIndex), mode));
        }

        public static bool UnloadScene(Scene scene)
        {
            SceneInfo info = Info(scene.m_Handle);
            // Any loaded scene other than DontDestroyOnLoad may be unloaded here, the last one
            // included, whereas Unity does not unload the last loaded scene.
            if (info == null || !info.Loaded || scene.m_Handle == Host.DontDestroyScene)
            {
                return false;
            }
            foreach (GameObject g in scene.GetRootGameObjects())
            {
                Host.DestroyNow(g);
            }
            info.Loaded = false;
            s_Scenes.Remove(scene.m_Handle);
            if (s_Active == scene.m_Handle)
            {
                s_Active = s_Scenes.Keys.Where(k => k != Host.DontDestroyScene).DefaultIfEmpty(0).Last();
                SceneForNewObjects = s_Active;
            }
            return true;
        }

        /// <summary>Runs the loads asked for during the frame (the Host calls it at the end of each frame).</summary>
        internal static void ProcessPending()
        {
            List<KeyValuePair<string, LoadSceneMode>> pending = s_Pending.ToList();
            s_Pending.Clear();
            foreach (KeyValuePair<string, LoadSceneMode> load in pending)
            {
                Load(load.Key, load.Value);
            }
        }

        private static void Load(string path, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in s_Scenes.Keys.Where(k => k != Host.DontDestroyScene).ToList())
                {
                    UnloadScene(new Scene(handle));
                }
            }
            int h = ++s_NextHandle;
            s_Scenes[h] = new SceneInfo { Path = path, Loaded = true };
            if (mode == LoadSceneMode.Single)
            {
                s_Active = h;
            }
            // Each load is logged to the console here, whereas Unity prints nothing on a scene
            // load.
            Debug.Log("Scene loaded: " + path + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            int previous = SceneForNewObjects;
            SceneForNewObjects = h;
            try
            {
                if (sceneLoaded != null)
                {
                    sceneLoaded(new Scene(h), mode);
                }
            }
            finally
            {
                SceneForNewObjects = s_Scenes.ContainsKey(previous) ? previous : s_Active;
                if (mode == LoadSceneMode.Single)
                {
                    SceneForNewObjects = s_Active;
                }
            }
        }
    }
}
