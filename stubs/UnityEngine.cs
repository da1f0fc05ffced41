// Stand-in for the Unity engine, not the engine: it renders nothing and plays no sound. It holds the members
// that src/ calls and the frame loop (Engine) that the engine's player runs; example/ drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public override string ToString() => $"({r}, {g}, {b}, {a})";
    }

    public class Object
    {
        // The copy's references into the original point at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (Object c in copies.Values)
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[c] = clone;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        public static void Destroy(GameObject obj) => obj.destroyed = true;

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        Vector3 lossyScale => parent == null ? localScale : Map(parent.lossyScale, localScale, (a, b) => a * b);

        public Vector3 position
        {
            // Parent rotation is ignored here, unlike Unity, which rotates the local offset by it.
            // Only the parent's position and scale apply.
            get => parent == null ? localPosition : Map(parent.position, Map(parent.lossyScale, localPosition, (a, b) => a * b), (a, b) => a + b);
            set => localPosition = parent == null ? value : Map(Map(value, parent.position, (a, b) => a - b), parent.lossyScale, (a, b) => a / b);
        }

        // src/ passes worldPositionStays false only: the local values stay.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        static Vector3 Map(Vector3 p, Vector3 q, Func<float, float, float> f) => new Vector3(f(p.x, q.x), f(p.y, q.y), f(p.z, q.z));
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.calls.Add((this, methodName, Engine.time + time, repeatRate));
    }

    public class Camera : Component
    {
        /// <summary>
        /// This returns the first active Camera whatever its tag, unlike Unity, which returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class Animator : Component
    {
        public string[] triggers = { };

        public void SetTrigger(string name) => triggers = triggers.Append(name).ToArray();
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool mute, isPlaying;
        public AudioClip[] playedOnce = { };

        public void Play() => isPlaying = true;

        public void PlayOneShot(AudioClip clip) => playedOnce = playedOnce.Append(clip).ToArray();
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Input
    {
        internal static bool pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Values live only in this process, unlike Unity's PlayerPrefs, which are saved between
        /// runs. A missing key gives 0, as in Unity.
        /// </summary>
        public static int GetInt(string key) => ints.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    // The engine's frame loop; Scenes holds the code that builds each scene.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due, float repeat)> calls = new();
        static readonly HashSet<MonoBehaviour> startedBehaviours = new HashSet<MonoBehaviour>();
        internal static float time;
        internal static string sceneToLoad;

        public static void Load(string scene)
        {
            objects.Clear();
            calls.Clear();
            startedBehaviours.Clear();
            Scenes[scene]();
        }

        // Takes a prefab or a destroyed object out of the scene, with its children and their pending calls.
        public static void Remove(GameObject g)
        {
            objects.Remove(g);
            calls.RemoveAll(call => call.target.gameObject == g);
            foreach (Transform child in g.transform.children)
                Remove(child.gameObject);
        }

        public static void Frame(bool press = false)
        {
            Input.pressed = press;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (startedBehaviours.Add(behaviour))
                    Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (startedBehaviours.Contains(behaviour))
                    Call(behaviour, "Update");
            foreach (var call in calls.ToArray())
                if (call.due <= time && calls.Remove(call))
                {
                    if (call.repeat >= 0)
                        calls.Add((call.target, call.method, call.due + call.repeat, call.repeat));
                    Call(call.target, call.method);
                }
            // Game time advances a fixed 1/60 s per frame whatever the real time, so Invoke delays
            // count frames. For example, a 3 s delay comes due after about 180 frames.
            time += 1f / 60f;
            foreach (GameObject g in objects.Where(g => g.destroyed).ToArray())
            {
                Remove(g);
                g.transform.SetParent(null, false);
            }
            if (sceneToLoad != null)
                Load(sceneToLoad);
            sceneToLoad = null;
        }

        static void Call(MonoBehaviour target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic { }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Shadow : Component
    {
        public Color effectColor;
    }
}
