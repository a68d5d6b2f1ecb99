// Stand-in for the Unity engine's assets and saved data: Resources, PlayerPrefs, JsonUtility.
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
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        // A data file names its class in "m_Script"; a path with no file gives a blank placeholder of the asked type.
        internal static Object Load(string path, Type want)
        {
            lock (loaded)
            {
                if (loaded.TryGetValue(path, out Object hit) && hit) return Fit(hit, want);
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                Object asset;
                // A path with no file still gives a new placeholder here, where Unity's
                // Resources.Load returns null.
                bool data = File.Exists(file);
                if (data)
                {
                    string text = File.ReadAllText(file);
                    string script = (string)JObject.Parse(text)["m_Script"];
                    Type type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(script, false) ?? a.GetExportedTypes().FirstOrDefault(t => t.Name == script)).FirstOrDefault(t => t != null)
                        ?? throw new InvalidOperationException("Resources.Load: no class " + script + " for " + path);
                    asset = (Object)Activator.CreateInstance(type, true);
                    JsonUtility.FromJsonOverwrite(text, asset);
                }
                else asset = Placeholder(want);
                asset.name = data ? Path.GetFileName(path) : path;
                loaded[path] = asset;
                return Fit(asset, want);
            }
        }

        static Object Placeholder(Type want)
        {
            if (want.IsAbstract || want == typeof(Object) || typeof(Component).IsAssignableFrom(want) || want == typeof(GameObject))
            {
                Scene.building = true;
                try { return new GameObject(); }
                finally { Scene.building = false; }
            }
            return (Object)(want.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(want, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(want));
        }

        static Object Fit(Object asset, Type want)
        {
            if (want.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(want))
                return go.GetComponent(want) ?? go.AddComponent(want);
            // Unity returns null for an asset that is not of the asked type; this stub makes a
            // fresh placeholder of that type instead.
            return Placeholder(want);
        }
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, JValue> prefs;

        static Dictionary<string, JValue> Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (prefs == null || loadedFrom != file)
                {
                    prefs = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, JValue>>(File.ReadAllText(file)) : new Dictionary<string, JValue>();
                    loadedFrom = file;
                }
                return prefs;
            }
        }

        static void Set(string key, JValue value)
        {
            // Every change is written to the file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            lock (typeof(PlayerPrefs)) { Prefs[key] = value; File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(prefs)); }
        }

        static JValue Get(string key, JTokenType type)
        {
            lock (typeof(PlayerPrefs)) return Prefs.TryGetValue(key, out JValue v) && v.Type == type ? v : null;
        }

        public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Prefs.ContainsKey(key); }
        /// <summary>
        /// Deleting writes the file at once too, unlike Unity, which writes deletions only on Save
        /// or quit.
        /// </summary>
        public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) if (Prefs.Remove(key)) File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(prefs)); }
        public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Prefs.Clear(); File.WriteAllText(loadedFrom, "{}"); } }
        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
        public static int GetInt(string key) => (int?)Get(key, JTokenType.Integer) ?? 0;
        public static string GetString(string key) => (string)Get(key, JTokenType.String) ?? "";
    }

    // Unity's JSON rules handed on to Newtonsoft.Json: serialized fields only, no properties or dictionaries,
    // null strings, lists and nested objects written as empty ones, Object fields as Resources paths.
    public static class JsonUtility
    {
        class UnityRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Scene.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                Type t = p.PropertyType, item = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(t)) p.Converter = new AssetPath();
                else if (item != null && typeof(Object).IsAssignableFrom(item)) p.ItemConverter = new AssetPath();
                else if (t == typeof(string) || t.IsArray || !t.IsValueType && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                    p.ValueProvider = new NotNull(p.ValueProvider, t);
                return p;
            }
        }

        class NotNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public NotNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target) => inner.GetValue(target)
                ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true));
        }

        class AssetPath : JsonConverter
        {
            public override bool CanConvert(Type objectType) => true;
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.TokenType == JsonToken.String && (string)reader.Value != "" ? Resources.Load((string)reader.Value, objectType) : null;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Object)value)?.name ?? "");
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Error = (s, e) => { if (e.ErrorContext.Member != null) e.ErrorContext.Handled = true; },
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, settings);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            if (!json.TrimStart().StartsWith("{")) throw new ArgumentException("JSON must represent an object type.");
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}
