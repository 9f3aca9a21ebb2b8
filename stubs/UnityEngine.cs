// Stand-in for the Unity engine here, not the engine: the classes that the game's scripts, the
// example and the tests call, with a small frame loop (Engine.Run) that plays the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();

        public string name { get; set; }

        /// <summary>Makes a new live object at the position with a copy of each of the original's
        /// components, field values included.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and the rotation is ignored; Unity also
            // instantiates components and applies the rotation.
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            foreach (var component in source.components)
            {
                copy.Attach(component.Copy());
            }
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            // Removes at once, where Unity waits until the frame ends; a component casts to null
            // and nothing goes, where Unity removes that component.
            live.Remove(obj as GameObject);
        }

        /// <summary>Keeps a live object through later scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // A component casts to null and is not kept, where Unity keeps the component's whole
            // object.
            kept.Add(target as GameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return live.Cast<Object>().Concat(live.SelectMany(g => g.components)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is taken as a tag here, and searching for one nobody uses gives an empty
        /// array; Unity throws when an undefined tag is set or searched.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform = new Transform();

        /// <summary>A live object, or with prefab set an asset that is neither played nor found
        /// until it is instantiated.</summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            if (!prefab)
            {
                live.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (live.Contains(this))
            {
                Engine.Call(component, "Awake");
            }
            return component;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return live.Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform
    {
        public Vector3 position;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    /// <summary>An orthographic camera centred on the screen, orthographicSize world units from the
    /// centre to the top edge; z is the depth in front of the camera.</summary>
    public class Camera : Component
    {
        /// <summary>
        /// Fixed screen size here; Unity reads it from the display or render target.
        /// </summary>
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        private float pixelsPerUnit => pixelHeight / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) / pixelsPerUnit, c.y + (p.y - pixelHeight / 2f) / pixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + pixelWidth / 2f, (p.y - c.y) * pixelsPerUnit + pixelHeight / 2f, p.z - c.z);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>
        /// Never returns max, as NextDouble stays below 1; Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Log(exception.GetType().Name + ": " + exception.Message);
        }
    }

    /// <summary>Keeps the strings in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            strings[key] = value;
        }

        public static string GetString(string key)
        {
            return strings.TryGetValue(key, out var value) ? value : "";
        }

        /// <summary>
        /// Does nothing here; Unity writes the preferences to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    /// <summary>Plays frames as the engine does, one fixed step of 0.02 s a frame.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static long steps;

        public static void Run(float seconds)
        {
            var count = Math.Round(seconds / Step);
            for (int i = 0; i < count; i++)
            {
                var components = Object.FindObjectsOfType<Component>();
                Each(components, "Start", c => started.Add(c));
                Time.deltaTime = Step;
                Time.time = ++steps * Step;
                Each(components, "FixedUpdate", c => true);
                Each(components, "Update", c => true);
            }
        }

        private static void Each(Component[] components, string method, Func<Component, bool> due)
        {
            foreach (var component in components)
            {
                if (Object.live.Contains(component.gameObject) && due(component))
                {
                    Call(component, method);
                }
            }
        }

        /// <summary>Calls a lifecycle method found by name, private or public; what it throws is
        /// logged and play goes on.</summary>
        internal static void Call(Component component, string method)
        {
            try
            {
                component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
