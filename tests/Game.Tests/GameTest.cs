// Test helpers: each test starts from an empty world, a new game and a save folder of its own, and plays
// Unity's part (builds the objects a job touches, steps frames, taps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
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
}
