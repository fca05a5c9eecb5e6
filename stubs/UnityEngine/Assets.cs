// Stand-in for Unity's assets: AssetBundle (a zip archive whose entries are the bundle's assets by
// name), AssetBundleManifest (read from JSON: { "AssetBundles": { "<bundle>": [ "<dependency>", … ] } }),
// TextAsset, ScriptableObject (a ScriptableObject asset is filled from its JSON entry), Texture2D,
// Sprite and Resources. As in Unity, a bundle can't be loaded again while it is loaded (here the
// same bytes are the same bundle): the load logs an error and gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return HttpTransfer.Decode(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(o);
            o.name = type.Name;
            return o;
        }
    }

    public sealed class AssetBundleManifest : Object
    {
        [JsonProperty("AssetBundles")]
        internal Dictionary<string, string[]> m_Bundles = new Dictionary<string, string[]>();

        /// <summary>
        /// Always empty in this stub; Unity lists the bundles that have variants.
        /// </summary>
        public string[] GetAllAssetBundlesWithVariant() { return new string[0]; }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            Collect(assetBundleName, result);
            return result.ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            string[] deps;
            return m_Bundles.TryGetValue(assetBundleName, out deps) ? deps.ToArray() : new string[0];
        }

        void Collect(string name, List<string> result)
        {
            foreach (var dep in GetDirectDependencies(name))
            {
                if (result.Contains(dep)) continue;
                result.Add(dep);
                Collect(dep, result);
            }
        }
    }

    public class AssetBundle : Object
    {
        static readonly HashSet<string> s_Loaded = new HashSet<string>();
        readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        string m_Key;

        static AssetBundle() { Engine.ResetHooks += () => s_Loaded.Clear(); }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var key = Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(binary));
            if (s_Loaded.Contains(key))
            {
                Debug.LogError("The AssetBundle 'Memory' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            try
            {
                var bundle = new AssetBundle { m_Key = key };
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (var entry in zip.Entries)
                    {
                        if (entry.FullName.EndsWith("/")) continue;
                        using (var s = entry.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            bundle.m_Entries[entry.FullName] = m.ToArray();
                        }
                    }
                }
                s_Loaded.Add(key);
                return bundle;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
        }

        public bool Contains(string name) { return Find(name) != null; }

        byte[] Find(string name)
        {
            byte[] data;
            if (m_Entries.TryGetValue(name, out data)) return data;
            foreach (var pair in m_Entries)
                if (string.Equals(Path.GetFileNameWithoutExtension(pair.Key), name, StringComparison.OrdinalIgnoreCase)) return pair.Value;
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        /// <summary>
        /// Loads the entry as a TextAsset in this stub; Unity gives the asset with the type it was
        /// stored as.
        /// </summary>
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(TextAsset)); }

        public Object LoadAsset(string name, Type type)
        {
            var data = Find(name);
            if (data == null) return null;
            Object asset;
            if (type == typeof(TextAsset) || type == typeof(Object)) asset = new TextAsset(data);
            else if (type == typeof(AssetBundleManifest))
                asset = JsonConvert.DeserializeObject<AssetBundleManifest>(HttpTransfer.Decode(data));
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(HttpTransfer.Decode(data), asset);
            }
            else if (type == typeof(Texture2D))
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(data);
                asset = t;
            }
            else return null;
            asset.name = name;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored; in Unity, true also destroys the objects loaded from the
            // bundle.
            m_Destroyed = true;
            s_Loaded.Remove(m_Key);
        }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Format and mipChain are ignored in this stub.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Decodes nothing, keeps the size given to the constructor and returns true for any
        /// non-empty data; Unity decodes PNG or JPG data, resizes the texture to the image and
        /// returns false for data it can't read.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot is ignored in this stub.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    /// <summary>Assets of the build's Resources folders: gamedata/Resources/&lt;path&gt;.* beside the program
    /// (only text assets are shipped).</summary>
    public static class Resources
    {
        /// <summary>
        /// Does nothing and gives an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "gamedata", "Resources", Path.GetDirectoryName(path) ?? "");
            var name = Path.GetFileName(path);
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder)) return null;
            var file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
            if (file == null) return null;
            return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = name };
        }
    }
}
