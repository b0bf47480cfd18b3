// Stand-in for the Unity engine, not the engine: input that the host sets, a key press seen for
// one frame, and Application.Quit as a flag the host reads.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    None, Escape, Mouse0, JoystickButton7
}

public static class Input
{
    private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
    private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; set; }

    public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float value) ? value : 0;
    public static bool GetKeyDown(KeyCode key) => _pressed.Contains(key);
    public static bool GetKeyUp(KeyCode key) => _pressed.Contains(key);
    public static void SetAxis(string axisName, float value) => _axes[axisName] = value;
    public static void PressKey(KeyCode key) => _pressed.Add(key);
    internal static void EndFrame() => _pressed.Clear();

    internal static void Reset()
    {
        _axes.Clear();
        _pressed.Clear();
        mousePosition = default;
    }
}

public static class Application
{
    public static bool quitCalled { get; internal set; }

    public static void Quit() => quitCalled = true;
}
