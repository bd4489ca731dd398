// Plain stand-in for the Unity engine (UnityEngine): Resources reading Resources/<path>.<ext> beside the game's assembly, TextAsset, ResourceRequest.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public byte[] bytes { get; private set; }

        internal TextAsset(string text, byte[] bytes)
        {
            this.text = text;
            this.bytes = bytes;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] textExt = { ".txt", ".csv", ".json", ".bytes", ".xml" }, imageExt = { ".png", ".jpg", ".jpeg" };
        static Dictionary<string, List<string>> files;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Text files give a TextAsset; an image gives a Texture2D, a Sprite, or (for GameObject, Object or a
        // component type, the way the game keeps its sprites) a prefab asset (Engine.MakeAsset) holding a SpriteRenderer;
        // an image under Textures/ is a texture asset, as the game keeps those, and loads untyped as a Texture2D.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool asText = type.IsAssignableFrom(typeof(TextAsset));
            string file = (asText ? Find(path, textExt) : null) ?? Find(path, imageExt);
            if (file == null) return null;
            bool isText = Array.IndexOf(textExt, Path.GetExtension(file).ToLowerInvariant()) >= 0;
            bool isComponent = typeof(Component).IsAssignableFrom(type);
            string kind = isText ? "text" : type == typeof(Texture2D) || type == typeof(Texture) ? "texture"
                : type == typeof(Sprite) ? "sprite" : type == typeof(Object) && path.StartsWith("Textures/") ? "texture"
                : type == typeof(Object) || type == typeof(GameObject) || isComponent ? "prefab" : null;
            if (kind == null) return null;
            lock (loaded)
            {
                if (!loaded.TryGetValue(file + "|" + kind, out var asset) || asset == null)
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    if (kind == "text") asset = new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = name };
                    else if (kind == "texture") asset = Texture2D.FromImage(File.ReadAllBytes(file), name);
                    else if (kind == "sprite") asset = NewSprite(file, name);
                    else
                    {
                        var go = Engine.MakeAsset(new GameObject(name));
                        go.AddComponent<SpriteRenderer>().sprite = NewSprite(file, name);
                        asset = go;
                    }
                    loaded[file + "|" + kind] = asset;
                }
                return isComponent ? ((GameObject)asset).GetComponent(type) : asset;
            }
        }

        // Done at once.
        public static ResourceRequest LoadAsync(string path)
        {
            var request = new ResourceRequest { asset = Load(path) };
            request.Complete();
            return request;
        }

        static Sprite NewSprite(string file, string name)
        {
            var tex = Texture2D.FromImage(File.ReadAllBytes(file), name);
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        // Paths match without regard to case, as in Unity; the folder is indexed on first use.
        static string Find(string path, string[] exts)
        {
            lock (loaded)
            {
                if (files == null)
                {
                    files = new Dictionary<string, List<string>>();
                    string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                    if (Directory.Exists(root))
                        foreach (var f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                        {
                            string rel = Path.GetRelativePath(root, f);
                            rel = Path.ChangeExtension(rel, null).Replace('\\', '/').ToLowerInvariant();
                            if (!files.TryGetValue(rel, out var list)) files[rel] = list = new List<string>();
                            list.Add(f);
                        }
                }
                if (path == null || !files.TryGetValue(path.Replace('\\', '/').ToLowerInvariant(), out var found)) return null;
                foreach (var f in found)
                    if (Array.IndexOf(exts, Path.GetExtension(f).ToLowerInvariant()) >= 0) return f;
                return null;
            }
        }
    }
}
