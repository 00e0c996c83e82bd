// Stand-in for the game engine: scenes are set-ups that the start registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> setUps = new Dictionary<string, Action>();
        internal static string active;
        internal static string pending;

        /// <summary>
        /// Scenes here are set-up actions registered in code, not built scene files.
        /// </summary>
        public static void Register(string name, Action setUp)
        {
            setUps[name] = setUp;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static void LoadScene(string name)
        {
            if (setUps.ContainsKey(name))
            {
                pending = name;
            }
            else
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: no set-up is registered under that name.");
            }
        }
    }
}
