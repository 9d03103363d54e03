// A stand-in for the Unity engine (and Unity Ads): only the members that the game's scripts call,
// and the little that a host needs to build a scene and run frames. It simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones a GameObject, or the GameObject of a component and returns the clone's component.
        /// The clone is named "&lt;name&gt;(Clone)" and comes out active: prefabs are kept inactive.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            foreach (Component component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            if (original is GameObject)
                return clone as T;
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj)
        {
            Engine.objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls that method, private or not, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>There is no hierarchy here, so this looks at the object itself.</summary>
        public T GetComponentInChildren<T>() where T : Component => GetComponent<T>();

        /// <summary>Runs the coroutine to its end at once: nothing that it yields waits.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The host's side: the scene's objects and one frame of the engine.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Start once and then Update for each MonoBehaviour of each active object, then the input
        /// is cleared and a pending LoadScene applied.
        /// </summary>
        public static void RunFrame()
        {
            foreach (var gameObject in objects.ToList())
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!gameObject.activeSelf || !objects.Contains(gameObject))
                        break;
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start", null);
                    }
                    Call(behaviour, "Update", null);
                }
            Input.touches.Clear();
            Input.keysDown.Clear();
            SceneManager.ApplyPendingLoad();
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value)
        {
            var method = behaviour.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null,
                value == null ? null : new[] { value }, null);
        }
    }

    public class Transform
    {
        public Vector3 position;
        /// <summary>Only the turn about X, in degrees from 0 to 360, is kept.</summary>
        public Vector3 eulerAngles;

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles.x = ((eulerAngles.x + xAngle) % 360 + 360) % 360;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        public Vector3 TransformDirection(Vector3 direction)
        {
            double angle = eulerAngles.x * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            return new Vector3(direction.x, direction.y * cos - direction.z * sin, direction.y * sin + direction.z * cos);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>The force, turned into world axes, for one physics step of 0.02 s on mass 1.</summary>
        public void AddRelativeForce(Vector3 force) => velocity += transform.TransformDirection(force) * 0.02f;
    }

    public class Collider : Behaviour { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Random
    {
        /// <summary>Where the numbers come from; a host may set another source.</summary>
        public static System.Random source = new System.Random();

        /// <summary>From min up to max, the max left out.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum ScreenOrientation { Portrait }

    public static class Screen
    {
        /// <summary>A portrait phone of 1080 × 1920 px.</summary>
        public static int height => 1920;
        public static ScreenOrientation orientation;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>Each frame is 1/60 s of real time.</summary>
        public static float deltaTime => timeScale / 60f;
    }

    public enum KeyCode { Space, A, B, UpArrow, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Answers from the touches and keys that the host sets for the next frame.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> ReadAll()
        {
            var all = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (var pair in File.ReadAllLines(path).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2))
                    all[pair[0].Trim()] = pair[1].Trim();
            return all;
        }

        static string Get(string key) => ReadAll().GetValueOrDefault(key);

        static void Set(string key, string value)
        {
            var all = ReadAll();
            all[key] = value;
            File.WriteAllLines(path, all.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("Sound: " + clip.name);
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer) => Debug.Log("Animation: " + stateName);
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    /// <summary>Makes the GET request at once, through the proxy that the environment sets.</summary>
    public class WWW
    {
        public readonly string text;
        /// <summary>Null on success; the failure's message otherwise, an error status too.</summary>
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using var response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>Escapes one part of a URL's path.</summary>
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>What the host registers to build a scene of that name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string activeScene = "", pendingScene;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        internal static void ApplyPendingLoad()
        {
            if (pendingScene == null)
                return;
            Engine.objects.Clear();
            activeScene = pendingScene;
            pendingScene = null;
            if (builders.TryGetValue(activeScene, out var build))
                build();
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Always ready; each video is watched to its end.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad: " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
