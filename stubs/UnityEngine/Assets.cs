// Stands in for Unity's assets and their components: Resources, Sprite, Texture, TextAsset, AudioClip, AudioSource, Camera, Animator, SpriteRenderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>Registered prefabs, or the file Resources/&lt;path&gt;.&lt;any extension&gt; as the asked type; null when there is none.</summary>
        public static Object Load(string path, Type type)
        {
            if (Engine.Prefabs.TryGetValue(path, out var prefab))
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            if (cache.TryGetValue((path, type), out var hit)) return hit;
            var dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*")
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta")) : null;
            if (file is null) return null;
            // Nothing is decoded: textures and sprites are 0 by 0 and clips are silent, unlike
            // Unity's imported assets.
            Object o = type == typeof(Sprite) ? new Sprite { texture = new Texture2D(0, 0) }
                : type.IsAssignableFrom(typeof(Texture2D)) ? new Texture2D(0, 0)
                : type == typeof(AudioClip) ? new AudioClip()
                : type == typeof(TextAsset) ? new TextAsset(File.ReadAllBytes(file)) : null;
            // Any other asked type gives null even when the file exists; Unity returns an asset of
            // that type imported from it.
            if (o is null) return null;
            o.name = Path.GetFileName(path);
            return cache[(path, type)] = o;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        /// <summary>
        /// This is always the whole texture; in Unity a sprite may cover only part of its texture.
        /// </summary>
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        internal TextAsset(byte[] data) { bytes = data; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>Blank clips: no samples, length 0.</summary>
    public class AudioClip : Object
    {
        public float length => 0;
    }

    /// <summary>Logs what it is asked to do with its clip, e.g. "AudioSource Play 背景".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1;
        void OnEnable() { if (playOnAwake && clip is not null) Play(); }
        void Log(string call) => Debug.Log("AudioSource " + call + " " + clip?.name);
        public void Play() => Log("Play");
        public void Stop() => Log("Stop");
        public void Pause() => Log("Pause");
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Animator : Behaviour { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
