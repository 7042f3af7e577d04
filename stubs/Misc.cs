// Stand-in for the Unity engine (not the real thing): time, input, logging, application,
// resources and scene loading, served by the host's Engine.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;

        public static float time
        {
            get { return (float)Engine.now; }
        }

        public static float deltaTime
        {
            get { return Engine.FrameTime * timeScale; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.FrameTime; }
        }
    }

    public enum KeyCode
    {
        N = 110,
        P = 112,
        R = 114,
    }

    public static class Input
    {
        // True during the one frame in which the host presses the key.
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    // Prints to standard error, so that what the game shows stays apart.
    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine(kind + message);
            }
        }
    }

    public static class Application
    {
        /// <summary>The last address that OpenURL was asked to open.</summary>
        public static string lastOpenedURL;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("[open url] " + url);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Resources
    {
        // What the start registered under that path; null when nothing is, as in Unity.
        public static Object Load(string path)
        {
            return Engine.LoadResource(path);
        }

        // An unregistered sprite or sound is a blank placeholder named after the file.
        public static T Load<T>(string path) where T : Object
        {
            T found = Engine.LoadResource(path) as T;
            if (found == null && (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip)))
            {
                found = (T)Activator.CreateInstance(typeof(T));
                found.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            return found;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys every object of the scene and runs the builder registered for that name; a
        // call made during a frame takes effect at its end.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
