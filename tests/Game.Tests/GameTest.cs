// Test helpers: each test starts from an empty world, a new game, an unpaid store and a save folder of its own,
// and plays Unity's part (builds the objects a test touches, steps frames, taps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir;
    protected readonly ParametersDataGame Data;

    protected GameTest()
    {
        Host.Reset();
        SceneManager.ClearHandlers();
        SaveDir = Path.Combine(Path.GetTempPath(), "pet-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
        Host.BuildScenes.Clear();
        Host.BuildScenes.AddRange(new[] { "Assets/Scenes/Intro.unity", "Assets/Scenes/Bath.unity", "Assets/Scenes/Kitchen.unity", "Assets/Scenes/PlayGround.unity", "Assets/Scenes/Room.unity", "Assets/Scenes/Main.unity" });
        ResetStatics();
        StoreStandIn.Reset();
        new SGamePackageSave().setSave(new SGamePackageSave());
        Data = Resources.Load<ParametersDataGame>("data");
    }

    public void Dispose()
    {
        SceneManager.ClearHandlers();
        Host.Reset();
        try
        {
            Directory.Delete(SaveDir, true);
        }
        catch (IOException)
        {
        }
    }

    private static List<KeyValuePair<FieldInfo, object>> s_InitialStatics;

    /// <summary>Puts the game's static fields back to the values they had before the first test ran.</summary>
    private static void ResetStatics()
    {
        if (s_InitialStatics == null)
        {
            s_InitialStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(Game).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        s_InitialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in s_InitialStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
    }

    /// <summary>An inactive object that Activate wakes once its fields are set, as a scene load would.</summary>
    protected static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go.AddComponent<T>();
    }

    protected static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    protected static T Activate<T>(T component) where T : Component
    {
        component.gameObject.SetActive(true);
        return component;
    }

    /// <summary>The save on disk, read back; the game's current save stays in place.</summary>
    protected static SGamePackageSave Saved()
    {
        SGamePackageSave live = SGamePackageSave.GetInstance();
        SSaveLoad.load(false);
        SGamePackageSave saved = SGamePackageSave.GetInstance();
        live.setSave(live);
        return saved;
    }

    /// <summary>
    /// Fills the inspector references a scene leaves set: each empty GameObject, engine or tween component field gets
    /// a blank object of its own under parent (by default a new root named after c), shown or hidden as active says;
    /// object arrays get six hidden blanks (arrows), sound arrays one clip, events and other arrays empty ones; a field
    /// of a game type takes the known object of that type.
    /// </summary>
    protected static T Wire<T>(T c, Transform parent = null, bool active = true, params object[] known) where T : Component
    {
        parent = parent ?? new GameObject(c.name + " parts").transform;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type t = f.FieldType;
            object value = f.GetValue(c);
            if ((f.IsPrivate && !f.IsDefined(typeof(SerializeField))) || (value is UnityEngine.Object o ? o != null : value != null))
            {
                continue;
            }
            if (t == typeof(GameObject))
            {
                f.SetValue(c, Child(parent, f.Name, active));
            }
            else if (typeof(Component).IsAssignableFrom(t) && known.Any(t.IsInstanceOfType))
            {
                f.SetValue(c, known.First(t.IsInstanceOfType));
            }
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t.Namespace ?? "").StartsWith("UnityEngine") || typeof(UITweenBase).IsAssignableFrom(t))
            {
                GameObject blank = Child(parent, f.Name);
                f.SetValue(c, typeof(Transform).IsAssignableFrom(t) ? blank.transform : blank.AddComponent(t));
            }
            else if (t == typeof(GameObject[]))
            {
                f.SetValue(c, Enumerable.Range(0, 6).Select(i => Child(parent, f.Name + i, false)).ToArray());
            }
            else if (t == typeof(AudioClip[]))
            {
                f.SetValue(c, new[] { new AudioClip() });
            }
            else if (t.IsArray)
            {
                f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            }
            else if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                f.SetValue(c, Activator.CreateInstance(t));
            }
        }
        return c;
    }
}
