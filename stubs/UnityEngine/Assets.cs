// Stand-in for the game engine: colours, saved preferences, and the sprites and sounds loaded from Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// In this stub, yellow is pure (1, 1, 0, 1), while Unity's Color.yellow is (1, 0.92,
        /// 0.016, 1).
        /// </summary>
        public static Color yellow { get { return new Color(1, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 color)
        {
            return new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
        }
    }

    /// <summary>
    /// Unlike Unity's platform store, these prefs live in a tab-separated playerprefs.txt in the
    /// working directory, read on every get and rewritten on every set; an unset key reads as 0, as
    /// in Unity.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
            {
                string[] pair = line.Split('\t');
                prefs[pair[0]] = pair[1];
            }
            return prefs;
        }

        static string Get(string key)
        {
            return Read().TryGetValue(key, out string value) ? value : "0";
        }

        static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static int GetInt(string key)
        {
            return int.TryParse(Get(key), out int value) ? value : 0;
        }

        public static float GetFloat(string key)
        {
            return float.Parse(Get(key), CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioClip
    {
        public string name;
        public float length;
    }

    public static class Resources
    {
        static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public static T Load<T>(string path) where T : class
        {
            bool isSprite = typeof(T) == typeof(Sprite);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + (isSprite ? ".png" : ".wav"));
            if (!loaded.ContainsKey(file))
            {
                byte[] bytes = File.Exists(file) ? File.ReadAllBytes(file) : null;
                // A canonical WAV header keeps the byte rate at 28 and the data's size at 40.
                loaded[file] = bytes == null ? null : isSprite ? new Sprite { name = path }
                    : new AudioClip { name = path, length = BitConverter.ToInt32(bytes, 40) / (float)BitConverter.ToInt32(bytes, 28) };
            }
            return loaded[file] as T;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float clipEnd;
        float oneShotEnd;

        public bool isPlaying
        {
            get { return Engine.time < Math.Max(clipEnd, oneShotEnd) - 0.001f; }
        }

        /// <summary>
        /// The stub plays no audio: it prints the clip's name and times its length, and it ignores
        /// volume.
        /// </summary>
        public void Play()
        {
            clipEnd = Sound(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShotEnd = Math.Max(oneShotEnd, Sound(clip));
        }

        public void Stop()
        {
            clipEnd = 0;
            oneShotEnd = 0;
        }

        static float Sound(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
            return Engine.time + clip.length;
        }
    }
}
