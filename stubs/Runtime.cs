// Stand-in for the Unity engine: application, logging, screen, settings, JSON and the components
// that the scripts only drive (camera, animator, particles, audio). Nothing is rendered or played;
// what a script sets is kept so that it can be read back.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>
        /// The host may point it at another folder; it is made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static bool isPlaying { get; internal set; } = true;

        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Live<MonoBehaviour>().FindAll(b => b.awoken))
            {
                Engine.Send(b, "OnApplicationQuit");
            }
            isPlaying = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0)
        {
            // Nothing is drawn.
        }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            // Nothing is drawn.
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        // The monitor's modes.
        public static Resolution[] resolutions => new[] { Mode(1280, 720), Mode(1600, 900), Mode(1920, 1080) };
        public static Resolution currentResolution { get; private set; }
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // A monitor has no empty mode, so a size of zero keeps the current one.
            if (width > 0 && height > 0)
            {
                currentResolution = Mode(width, height);
            }
            fullScreen = fullscreen;
        }

        static Resolution Mode(int width, int height) => new Resolution { width = width, height = height };

        internal static void Reset()
        {
            currentResolution = Mode(1920, 1080);
            fullScreen = true;
        }

        static Screen() => Reset();
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            // No sound.
        }
    }

    // Plays for its duration once its object is active, then it is stopped.
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Host side: how long the system plays, in seconds.
        /// </summary>
        public float duration = 1f;
        float playedTime = -1;

        public bool isStopped => playedTime < 0;

        public void Emit(int count)
        {
            // Nothing is drawn.
        }

        internal void Play()
        {
            playedTime = 0;
        }

        internal void Step()
        {
            if (!gameObject.activeInHierarchy || playedTime + Time.deltaTime >= duration)
            {
                playedTime = -1;
            }
            else if (!isStopped)
            {
                playedTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// An animator controller, an asset that the host makes: for a bool parameter, the animation
    /// events that its state's clip calls and the clip's length.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, (float length, string[] events)> states = new Dictionary<string, (float, string[])>();

        /// <summary>
        /// Host side: the state that plays while the bool is true.
        /// </summary>
        public void AddState(string parameter, float clipLength, params string[] events)
        {
            states[parameter] = (clipLength, events);
        }
    }

    // While a bool is true its state plays: the clip's events are sent on entering and again each
    // clip length.
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> playing = new Dictionary<string, float>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (value != m_Controller)
                {
                    m_Controller = value;
                    playing.Clear();
                }
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        internal void Step()
        {
            if (m_Controller == null)
            {
                return;
            }
            foreach (var state in m_Controller.states)
            {
                if (!GetBool(state.Key))
                {
                    playing.Remove(state.Key);
                    continue;
                }
                bool entering = !playing.TryGetValue(state.Key, out float time);
                time = entering ? 0 : time + Time.deltaTime;
                bool looped = !entering && time >= state.Value.length - 1e-4f;
                playing[state.Key] = looped ? time - state.Value.length : time;
                if (entering || looped)
                {
                    foreach (string e in state.Value.events)
                    {
                        gameObject.SendMessage(e);
                    }
                }
            }
        }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
