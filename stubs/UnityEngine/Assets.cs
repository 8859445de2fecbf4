// Stand-in for the Unity engine's assets (Resources, TextAsset, Sprite, AudioClip, AudioSource,
// Animator), written for this project so that the game's scripts run outside Unity. Text assets are
// read from Resources/ beside the build output; prefabs are the ones the host registered; art is not
// shipped, so a sprite is a blank placeholder named after its path. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;

        [NonSerialized]
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out var value) && value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".bytes" };

        // Stand-in only: the host registers its prefabs under the paths the scripts load.
        public static void Add(string path, GameObject prefab)
        {
            assets[path] = EngineLoop.Prefab(prefab);
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out var asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset)) return asset as T;
            if (typeof(T) == typeof(Sprite))
            {
                asset = new Sprite(path);
            }
            else if (typeof(T) == typeof(TextAsset))
            {
                foreach (var extension in textExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file)) asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            if (asset != null) assets[path] = asset;
            return asset as T;
        }
    }
}
