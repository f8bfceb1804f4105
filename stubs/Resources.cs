// Stands in for Unity's Resources: each asset is a JSON file under Resources/ beside the program,
// holding its serialized fields by name. A reference to another asset is that asset's path without
// extension, a Sprite or an AudioClip the name of a blank placeholder, an enum its member's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine {
    public static class Resources {
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Loads every asset in the folder and its subfolders as T, in path order.
        /// </summary>
        public static T[] LoadAll<T>(string folder) where T : Object {
            string dir = Path.Combine(root, folder);
            if (!Directory.Exists(dir)) {
                return new T[0];
            }
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'))).ToArray();
        }

        /// <summary>
        /// An asset loads once, so two references to one path are the same object.
        /// </summary>
        private static Object Load(string path, Type type) {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) {
                return asset;
            }
            string file = Path.Combine(root, path + ".json");
            if (!File.Exists(file)) {
                return null;
            }
            asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file))) {
                Fill(asset, json.RootElement);
            }
            return asset;
        }

        private static void Fill(object target, JsonElement json) {
            foreach (JsonProperty p in json.EnumerateObject()) {
                FieldInfo field = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(target, Read(field.FieldType, p.Value));
            }
        }

        private static object Read(Type type, JsonElement json) {
            if (type.IsArray) {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                for (int i = 0; i < array.Length; i++) {
                    array.SetValue(Read(element, json[i]), i);
                }
                return array;
            }
            if (type == typeof(Sprite)) {
                return new Sprite(json.GetString());
            }
            if (type == typeof(AudioClip)) {
                return new AudioClip(json.GetString());
            }
            if (typeof(Object).IsAssignableFrom(type)) {
                return Load(json.GetString(), type);
            }
            if (type.IsEnum) {
                return Enum.Parse(type, json.GetString());
            }
            if (json.ValueKind == JsonValueKind.Object) {
                object nested = RuntimeHelpers.GetUninitializedObject(type);
                Fill(nested, json);
                return nested;
            }
            return json.Deserialize(type);
        }
    }
}
