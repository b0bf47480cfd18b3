// Stand-in for the Unity engine, not the engine: objects, components and the transform hierarchy
// that the scripts call, run by the plain frame loop in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }

    internal Object Copy() => (Object) MemberwiseClone();

    /// <summary>
    /// Only a GameObject can be copied here, and a component fails the cast. Unity copies a
    /// component's whole object and returns the copied component.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object => (T) (Object) Engine.Clone((GameObject) (Object) original);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original);
        Transform transform = ((GameObject) (Object) copy).transform;
        transform.position = position;
        transform.rotation = rotation;
        return copy;
    }

    /// <summary>
    /// Only a GameObject can be destroyed here, and a component fails the cast; Unity also destroys
    /// single components.
    /// </summary>
    public static void Destroy(Object obj) => ((GameObject) obj)._destroyed = true;
    public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component) target).gameObject)._keepOnLoad = true;
}

public sealed class GameObject : Object
{
    internal List<Component> _components = new List<Component>();
    internal bool _destroyed, _keepOnLoad;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Live.Add(this);
    }

    public string tag { get; set; } = "Untagged";
    public Transform transform { get; private set; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// No OnEnable or OnDisable is sent here, unlike in Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// No Awake is sent when a component is added, unlike in Unity, which calls Awake at once on an
    /// active object.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        _components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool TryGetComponent<T>(out T component)
    {
        component = GetComponent<T>();
        return component != null;
    }
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool _started;

    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class ScriptableObject : Object
{
}

public class Animator : Behaviour
{
}

public class Transform : Component
{
    internal List<Transform> _children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    public Transform parent { get; internal set; }
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;

    public Vector3 position
    {
        // World position ignores the parents' scale here, while Unity's includes it.
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        Vector3 oldPosition = position;
        Quaternion oldRotation = rotation;
        this.parent?._children.Remove(this);
        this.parent = parent;
        parent?._children.Add(this);
        if (worldPositionStays)
        {
            position = oldPosition;
            rotation = oldRotation;
        }
    }

    public Transform GetChild(int index) => _children[index];
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
}

// No screen: a screen point is the camera's position plus (x, y), one pixel to a world unit.
public class Camera : Behaviour
{
    public static Camera main => Engine.Live.Find(g => g.CompareTag("MainCamera") && g.activeInHierarchy)?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(position.x, position.y, 0);
}

public class WaitForSeconds
{
    internal readonly float _seconds;

    public WaitForSeconds(float seconds) => _seconds = seconds;
}

public class SerializeField : System.Attribute
{
}

public class CreateAssetMenuAttribute : System.Attribute
{
    public string menuName { get; set; }
}

public static class Time
{
    public static float deltaTime => 0.02f;
    public static float time => Engine._frame * deltaTime;
}

public static class Random
{
    private static readonly System.Random _random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
    public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
}
