// Stand-in for Unity's Resources, ScriptableObject and TextAsset (engine, not rebuilt): assets are read from
// the game's Resources folder. A ScriptableObject asset is a JSON file of its serialized fields; art (sprites,
// textures, clips, prefabs) is a blank placeholder named after the asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            // This only runs the type's constructor, non-public ones too, whereas Unity's
            // CreateInstance also calls the new object's Awake and OnEnable.
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }

    public static class Resources
    {
        /// <summary>The folder that holds the game's resources (beside the binaries by default).</summary>
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object asset = Read(path, type);
            if (asset != null)
            {
                s_Cache[key] = asset;
            }
            return asset;
        }

        private static Object Read(string path, Type type)
        {
            string file = Path.Combine(RootPath, path);
            string name = Path.GetFileName(path.TrimEnd('/'));
            if (typeof(ScriptableObject).IsAssignableFrom(type) || (type == typeof(Object) && File.Exists(file + ".json")))
            {
                if (!File.Exists(file + ".json"))
                {
                    return null;
                }
                string json = File.ReadAllText(file + ".json");
                JObject o = JObject.Parse(json);
                // A JSON asset asked for as plain Object or as an abstract type gives null here,
                // whereas Unity's Resources.Load returns the asset itself.
                if (type == typeof(Object) || type.IsAbstract)
                {
                    return null;
                }
                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                JsonSerializer.Create(Settings()).Populate(o.CreateReader(), asset);
                asset.name = name;
                return asset;
            }
            if (type == typeof(TextAsset))
            {
                string found = new[] { ".txt", ".xml", ".json", ".bytes" }.Select(e => file + e).FirstOrDefault(File.Exists);
                return found == null ? null : new TextAsset(File.ReadAllText(found)) { name = name };
            }
            // Any other type gives a new blank placeholder even when nothing is at the path,
            // whereas Unity's Load returns null for a missing asset.
            return Placeholder(type == typeof(Object) ? typeof(GameObject) : type, name);
        }

        /// <summary>A blank stand-in for art that is not here: a sprite, texture, clip or prefab of that name.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                GameObject prefab = new GameObject(name);
                prefab.m_IsAsset = true;
                return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = new GameObject(name);
                prefab.m_IsAsset = true;
                return prefab.AddComponent(type);
            }
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = name;
            return art;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(RootPath, path);
            List<Object> list = new List<Object>();
            if (!Directory.Exists(dir))
            {
                return list.ToArray();
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (string f in Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                {
                    list.Add(Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), type));
                }
                return list.ToArray();
            }
            // Assets that are not ScriptableObjects are found only through an index.txt of names
            // in the folder, whereas Unity's LoadAll finds every asset of the type there.
            string index = Path.Combine(dir, "index.txt");
            if (File.Exists(index))
            {
                foreach (string line in File.ReadAllLines(index))
                {
                    if (line.Trim().Length > 0)
                    {
                        list.Add(Load(path.TrimEnd('/') + "/" + line.Trim(), type));
                    }
                }
            }
            return list.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Host.FindObjects(type, true).Concat(s_Cache.Values.Where(type.IsInstanceOfType)).Distinct().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This unloads nothing and keeps the cache, where Unity frees assets that are no
            // longer referenced.
            return new AsyncOperation();
        }

        // ---- JSON ----

        private static JsonSerializerSettings Settings()
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.ContractResolver = new FieldResolver();
            settings.Converters.Add(new AssetConverter());
            settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
            return settings;
        }

        /// <summary>Unity serializes fields (public ones and [SerializeField] ones), never properties.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        /// <summary>An asset reference: a name (art placeholder, or another asset's path) or an inline asset.</summary>
        private sealed class AssetConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                if (token.Type == JTokenType.String)
                {
                    string value = (string)token;
                    if (typeof(ScriptableObject).IsAssignableFrom(objectType) && File.Exists(Path.Combine(RootPath, value + ".json")))
                    {
                        return Load(value, objectType);
                    }
                    return Placeholder(objectType, value);
                }
                if (typeof(ScriptableObject).IsAssignableFrom(objectType))
                {
                    ScriptableObject asset = ScriptableObject.CreateInstance(objectType);
                    serializer.Populate(token.CreateReader(), asset);
                    return asset;
                }
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
