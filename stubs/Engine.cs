// Stand-in for the Unity engine, not the engine: a plain frame loop over the live objects, and
// Instantiate's copy. No renderer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static readonly List<GameObject> Live = new List<GameObject>();
    private static readonly List<Routine> _routines = new List<Routine>();
    internal static int _frame;

    public static void Reset()
    {
        Live.Clear();
        _routines.Clear();
        _frame = 0;
        Input.Reset();
        Application.quitCalled = false;
        SceneManagement.SceneManager.Reset();
    }

    public static void Frame()
    {
        // Only Start, Update and the contact messages are sent. Awake, OnEnable and FixedUpdate
        // never run here, unlike in Unity.
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b._started))
        {
            behaviour._started = true;
            Send(behaviour, "Start");
        }

        Physics2D.Step(Live.FindAll(g => g.activeInHierarchy));
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._started))
        {
            Send(behaviour, "Update");
        }

        // A coroutine here ends only when its owner's object leaves Live, so it keeps running
        // while that object is inactive. Unity stops an object's coroutines when the object is
        // deactivated.
        foreach (Routine routine in _routines.ToArray().Where(r => !Live.Contains(r.Owner.gameObject) || (_frame >= r.Wake && !Step(r))))
        {
            _routines.Remove(routine);
        }

        Live.RemoveAll(Doomed);
        Input.EndFrame();
        _frame++;
        SceneManagement.SceneManager.LoadPendingScene();
    }

    internal static void SendAll(GameObject go, string message, object argument)
    {
        foreach (MonoBehaviour behaviour in go._components.OfType<MonoBehaviour>().ToArray())
        {
            Send(behaviour, message, argument);
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
    {
        Routine routine = new Routine(owner, body);
        if (Step(routine))
        {
            _routines.Add(routine);
        }
    }

    // Copies the hierarchy with its components, then points every field of the copies that referred
    // into the original hierarchy at the copy's counterpart.
    internal static GameObject Clone(GameObject original)
    {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        Copy(original, copies);
        foreach (Object copy in copies.Values)
        {
            for (System.Type type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object inner && copies.TryGetValue(inner, out Object counterpart))
                    {
                        field.SetValue(copy, counterpart);
                    }
                    else if (value is List<Transform> children)
                    {
                        field.SetValue(copy, children.ConvertAll(child => (Transform) copies[child]));
                    }
                }
            }
        }

        GameObject root = (GameObject) copies[original];
        root.transform.parent = null;
        root.name += "(Clone)";
        return root;
    }

    private static void Copy(GameObject original, Dictionary<Object, Object> copies)
    {
        GameObject copy = (GameObject) original.Copy();
        copies[original] = copy;
        copy._components = original._components.ConvertAll(component => (Component) (copies[component] = component.Copy()));
        Live.Add(copy);
        original.transform._children.ForEach(child => Copy(child.gameObject, copies));
    }

    private static IEnumerable<MonoBehaviour> Behaviours()
    {
        return Live.ToArray().Where(g => !g._destroyed && g.activeInHierarchy)
            .SelectMany(g => g._components.OfType<MonoBehaviour>().ToArray()).Where(b => b.enabled);
    }

    // Message methods are private, so they are found by reflection, as the engine does; an
    // exception in one is logged and the frame goes on.
    private static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
    {
        try
        {
            behaviour.GetType().GetMethod(message, Members)?.Invoke(behaviour, arguments);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    // Runs a coroutine to its next yield; WaitForSeconds wakes it that many seconds later, any
    // other value on the next frame.
    private static bool Step(Routine routine)
    {
        if (!routine.Body.MoveNext())
        {
            return false;
        }

        float seconds = routine.Body.Current is WaitForSeconds wait ? wait._seconds : 0;
        routine.Wake = _frame + System.Math.Max(1, (int) System.Math.Round(seconds / Time.deltaTime));
        return true;
    }

    private static bool Doomed(GameObject go) => go._destroyed || (go.transform.parent != null && Doomed(go.transform.parent.gameObject));

    private sealed record Routine(MonoBehaviour Owner, IEnumerator Body)
    {
        public int Wake;
    }
}
