// Stand-in for the game engine: the frame loop that the start drives on a game clock of fixed frames,
// with the input it feeds, Application, Debug and Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Time advances by a fixed 0.05 seconds per frame, not by real time as in Unity.
        /// </summary>
        public const float FrameTime = 0.05f;
        public static float time;
        static int frameCount;
        static readonly Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();

        public static void Start(string scene)
        {
            Application.hasQuit = false;
            frameCount = 0;
            time = 0;
            SceneManager.LoadScene(scene);
            Load();
        }

        public static void RunFrame()
        {
            List<MonoBehaviour> behaviours = GameObject.inScene.SelectMany(found => found.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(found => !found.awoken && found.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(found => !found.started && found.isActiveAndEnabled))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            // Coroutines resume here, before Update, whereas Unity resumes yield null and
            // WaitForSeconds after Update.
            foreach (KeyValuePair<IEnumerator, float> routine in routines.ToList())
            {
                if (routine.Value <= time + 0.001f)
                {
                    Resume(routine.Key);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(found => found.started && found.isActiveAndEnabled))
            {
                behaviour.Send("Update");
            }
            frameCount++;
            time = frameCount * FrameTime;
            Input.mouseDown = false;
            Input.keyDown = null;
            if (SceneManager.pending != null)
            {
                Load();
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            routines.Remove(routine);
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines[routine] = time + (wait == null ? FrameTime : wait.seconds);
            }
        }

        static void Load()
        {
            GameObject.inScene.Clear();
            routines.Clear();
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = null;
            SceneManager.setUps[SceneManager.active]();
        }
    }

    public enum KeyCode
    {
        Escape,
        Z
    }

    public static class Input
    {
        public static bool mouseDown;
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }

        /// <summary>
        /// Unity's GetMouseButton stays true while the button is held; here a click is a one-frame
        /// flag, so it matches GetMouseButtonDown.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetMouseButton(button);
        }
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
        }
    }
}
