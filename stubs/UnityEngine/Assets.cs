// Stand-in for Unity's assets and sound (Resources, TextAsset, Sprite, Texture2D, AudioClip,
// AudioSource). Resources.Load reads the output's Resources/ folder by path without extension and
// gives the same object for the same path; prefabs come from the code registered with
// Engine.AddPrefab. There is no speaker, so each play prints the clip and its volume.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((typeof(T), path), out Object asset))
            {
                asset = Read(typeof(T), path);
                loaded[(typeof(T), path)] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// This stub frees nothing, unlike Unity, where it unloads assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        internal static void Forget()
        {
            prefabs.Clear();
            loaded.Clear();
        }

        private static Object Read(Type type, string path)
        {
            if (type == typeof(GameObject))
                return prefabs.TryGetValue(path, out Func<GameObject> build) ? Engine.BuildPrefab(build) : null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                // Only .csv and .txt are tried here; Unity also loads .json, .xml, .bytes and
                // other text files as a TextAsset.
                foreach (string extension in new[] { ".csv", ".txt" })
                {
                    if (File.Exists(file + extension)) return new TextAsset { name = name, text = File.ReadAllText(file + extension) };
                }
            }
            else if ((type == typeof(Sprite) || type == typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                Texture2D texture = new Texture2D(File.ReadAllBytes(file + ".png")) { name = name };
                return type == typeof(Texture2D) ? texture : new Sprite { name = name, texture = texture };
            }
            else if (type == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                return new AudioClip { name = name };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        internal readonly byte[] png;

        // The width and height stand big-endian in the PNG header.
        internal Texture2D(byte[] png) { this.png = png; }
        public int width { get { return (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]; } }
        public int height { get { return (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]; } }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Sound(clip);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) { Sound(clip); }

        private void Sound(AudioClip clip)
        {
            Console.WriteLine("Sound: " + (clip == null ? "no clip" : clip.name) + " at volume " + volume.ToString("0.###", CultureInfo.InvariantCulture) + (loop ? ", looping" : ""));
        }
    }
}
