// A plain stand-in for Unity's engine, not the engine: the members that the game's scripts
// and its start call, with no physics or rendering. The host builds the scene and lets time pass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;
    //Every object of the loaded scene
    internal static List<GameObject> scene = new List<GameObject>();
    //Resumed coroutines and timed Destroys, each with the game time when it is due
    internal static List<(float due, Action action)> timers = new List<(float, Action)>();

    //A destroyed object compares equal to null
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
    public static bool operator !=(Object a, Object b) => !(a == b);

    //Copy the object and its components to the given place
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject source = (GameObject)original;
        GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        foreach (Component component in source.components.Skip(1))
        {
            // Children are not copied, unlike Unity.
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            clone.started = false;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(Object obj)
    {
        // This takes effect at once and leaves children in the scene, unlike Unity, which destroys
        // at the end of the frame and takes the children too.
        obj.destroyed = true;
        //A GameObject leaves the scene with its components
        if (obj is GameObject gameObject && scene.Remove(gameObject))
        {
            gameObject.components.ForEach(component => component.destroyed = true);
        }
    }

    public static void Destroy(Object obj, float t) => timers.Add((Time.time + t, () => Destroy(obj)));

    //The active objects of the scene and their components
    public static T[] FindObjectsOfType<T>() where T : Object => scene.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    //The Transform comes first
    internal List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform => (Transform)components[0];

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        scene.Add(this);
    }

    public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    //The object itself first, then down its children
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    //The object itself first, then up its parents
    public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

    //Call the method of that name on each script of the object
    public void SendMessage(string methodName, object value = null)
    {
        // A missing method does nothing here, while Unity logs an error when no script has it.
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            behaviour.Call(methodName, value);
        }
    }
}

public class Component : Object
{
    //Start has run
    internal bool started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(string methodName) => Call(methodName, null);

    //Call a method of the script, public or private, and start it as a coroutine if it is one
    internal void Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method?.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null) is IEnumerator routine)
        {
            Run(routine);
        }
    }

    //Run the coroutine up to its next yield, and resume it once its wait is over
    void Run(IEnumerator routine)
    {
        if (this != null && routine.MoveNext())
        {
            timers.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => Run(routine)));
        }
    }
}

public class Transform : Component
{
    private Transform _parent;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 eulerAngles;

    public Transform parent
    {
        get => _parent;
        set
        {
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
        }
    }

    //The parent's position plus the local one
    public Vector3 position
    {
        // Parent rotation is ignored, unlike Unity.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Quaternion rotation
    {
        get => new Quaternion { eulerAngles = eulerAngles };
        set => eulerAngles = value.eulerAngles;
    }
}

public class Animator : Behaviour
{
    public string lastTrigger { get; private set; }

    public void SetTrigger(string name) => lastTrigger = name;
}

public class Rigidbody2D : Component
{
    /// <summary>
    /// No gravity acts here, unlike Unity's default gravity scale of 1.
    /// </summary>
    public Vector3 velocity;
    private bool _sleeping;

    //A force acts for one fixed step on a mass of 1
    public void AddForce(Vector3 force)
    {
        velocity = velocity + force * Time.fixedDeltaTime;
        _sleeping = false;
    }

    public void Sleep()
    {
        velocity = new Vector3();
        _sleeping = true;
    }

    public bool IsSleeping() => _sleeping;
}

public class BoxCollider2D : Behaviour
{
}

public class Collision2D
{
    public GameObject gameObject;
}

public class PhysicsMaterial2D : Object
{
    public float bounciness;
}

public class Material : Object
{
    public Color color;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    public static float fixedDeltaTime = 0.02f;
    public static float time { get; private set; }
    /// <summary>
    /// This equals fixedDeltaTime everywhere, whereas Unity gives that value only inside
    /// FixedUpdate.
    /// </summary>
    public static float deltaTime => fixedDeltaTime;

    //Host call: let game time pass in fixed steps
    public static void Pass(float seconds)
    {
        for (float end = time + seconds - 0.001f; time < end;)
        {
            time += fixedDeltaTime;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                behaviour.Call("FixedUpdate", null);
            }
            //Coroutines and Destroys that are due
            foreach (var timer in Object.timers.Where(t => t.due <= time + 0.001f).ToArray())
            {
                Object.timers.Remove(timer);
                timer.action();
            }
        }
    }
}

public static class Random
{
    private static System.Random _random = new System.Random();

    public static int Range(int min, int max) => _random.Next(min, max);
}

//Kept for the whole run, across scene loads
public static class PlayerPrefs
{
    /// <summary>
    /// Unlike Unity, nothing is saved to disk, so the values are lost at exit.
    /// </summary>
    private static Dictionary<string, int> _ints = new Dictionary<string, int>();

    public static int GetInt(string key) => _ints.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => _ints[key] = value;
}

public static class Application
{
    public static int loadedLevel { get; private set; }
    //Host call: builds the level that LoadLevel opens
    public static Action<int> onLoadLevel;
    //Host call: told when the game quits
    public static event Action quitting;

    //Destroy the scene and have the host build the level
    public static void LoadLevel(int index)
    {
        Object.scene.ToList().ForEach(Object.Destroy);
        Object.timers.Clear();
        loadedLevel = index;
        onLoadLevel(index);
    }

    /// <summary>
    /// This only raises quitting. Unlike in a Unity player, the process keeps running.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

    //Move at most maxDistanceDelta towards the target
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

//Holds its Euler angles
public struct Quaternion
{
    public Vector3 eulerAngles;
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static bool operator ==(Color x, Color y) => x.Equals(y);
    public static bool operator !=(Color x, Color y) => !x.Equals(y);
}

public struct Color32
{
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    /// <summary>
    /// Channels are not clamped to 0..1 first, unlike Unity.
    /// </summary>
    public static implicit operator Color32(Color c) => new Color32((byte)(c.r * 255 + 0.5f), (byte)(c.g * 255 + 0.5f), (byte)(c.b * 255 + 0.5f), (byte)(c.a * 255 + 0.5f));

    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}
