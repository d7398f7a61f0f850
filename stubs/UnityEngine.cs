// A plain stand-in for the Unity engine: what the scripts call, and the host's part (Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The current scene, its frames and its loads.</summary>
    public static class Host
    {
        public static List<GameObject> objects = new();
        public static string scene, pending;
        public static float time;
        public static Action<string> build;

        public static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        public static void Load(string name)
        {
            // Only OnDisable is sent before the objects go; Unity also sends OnDestroy when a
            // scene unloads.
            All<MonoBehaviour>().ForEach(b => b.Call("OnDisable"));
            objects.Clear();
            scene = name;
            pending = null;
            build(name);
        }

        public static void Frame(float seconds = 0.25f)
        {
            time += seconds;
            var behaviours = All<MonoBehaviour>();
            // Each unstarted behaviour gets OnEnable then Start here, whether or not it is
            // enabled, and Awake is never called. Unity calls Awake and OnEnable as objects load,
            // and Start only on enabled scripts.
            foreach (var behaviour in behaviours.FindAll(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("OnEnable");
                behaviour.Call("Start");
            }
            behaviours.FindAll(b => b.enabled).ForEach(b => b.Call("Update"));
            behaviours.ForEach(b => b.Resume());
            if (pending != null)
            {
                Load(pending);
            }
        }
    }

    /// <summary>A named thing.</summary>
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() => Host.All<T>().FirstOrDefault();
    }

    /// <summary>An object of the current scene.</summary>
    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        public List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(methodName, value));
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Where an object stands.</summary>
    public class Transform : Component
    {
        public Vector3 position;
    }

    /// <summary>A component with a switch.</summary>
    public class Behaviour : Component
    {
        /// <summary>
        /// Changing this field calls neither OnEnable nor OnDisable in this stub, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    /// <summary>A script, with its messages and coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<(IEnumerator routine, float at)> routines = new();

        internal void Call(string method, params object[] args) => GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, args);

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, Host.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        public void StopAllCoroutines() => routines.Clear();

        internal void Resume()
        {
            foreach (var due in routines.FindAll(r => r.at <= Host.time))
            {
                routines.Remove(due);
                StartCoroutine(due.routine);
            }
        }
    }

    /// <summary>Holds a coroutine.</summary>
    public record WaitForSeconds(float seconds);

    /// <summary>A 2D vector.</summary>
    public record struct Vector2(float x, float y);

    /// <summary>A position (x and y).</summary>
    public record struct Vector3(float x, float y);

    /// <summary>Impulses add to velocity (mass 1).</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// The mode is ignored and the mass taken as 1; Unity divides an impulse by the body's
        /// mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
    }

    /// <summary>Impulses only.</summary>
    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>A collider.</summary>
    public class Collider2D : Behaviour
    {
    }

    /// <summary>A box centred on the object.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    /// <summary>A solid contact.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }

    /// <summary>Area queries, bounds included.</summary>
    public static class Physics2D
    {
        /// <summary>
        /// Only box colliders are checked; Unity tests every kind of 2D collider.
        /// </summary>
        public static Collider2D OverlapArea(Vector2 a, Vector2 b) => Host.All<BoxCollider2D>().FirstOrDefault(c => c.enabled
            && Math.Abs(c.transform.position.x - (a.x + b.x) / 2) <= (c.size.x + Math.Abs(a.x - b.x)) / 2
            && Math.Abs(c.transform.position.y - (a.y + b.y) / 2) <= (c.size.y + Math.Abs(a.y - b.y)) / 2);
    }

    /// <summary>Stores animation parameters.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    /// <summary>Holds a sprite.</summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>A blank placeholder.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A UI canvas.</summary>
    public class Canvas : Behaviour
    {
    }

    /// <summary>Saved strings, in memory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new();

        public static string GetString(string key, string defaultValue) => values.GetValueOrDefault(key, defaultValue);

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteKey(string key) => values.Remove(key);
    }

    /// <summary>Quit sets quitting.</summary>
    public static class Application
    {
        public static bool quitting;

        public static void Quit() => quitting = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads happen at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadSceneAsync(string sceneName) => Host.pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI image.</summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>A UI text.</summary>
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>An action whose value the host sets.</summary>
    public class InputAction
    {
        bool enabled;
        public object value;

        public void Enable() => enabled = true;

        public void Disable() => enabled = false;

        public T ReadValue<T>() where T : struct => enabled && value is T read ? read : default;
    }
}
