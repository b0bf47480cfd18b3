// Stand-in for the Unity engine, not the engine: scenes are builders that the host registers.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    private static readonly List<(string name, System.Action build)> _scenes = new List<(string, System.Action)>();
    private static int _pending = -1;

    public static string activeSceneName { get; private set; }

    public static void AddScene(string name, System.Action build) => _scenes.Add((name, build));
    public static void LoadScene(int sceneBuildIndex) => _pending = sceneBuildIndex;
    public static void LoadScene(string sceneName) => _pending = _scenes.FindIndex(scene => scene.name == sceneName);

    // Every live object that DontDestroyOnLoad did not mark leaves, then the scene is built.
    public static void LoadPendingScene()
    {
        if (_pending < 0)
        {
            return;
        }

        Engine.Live.RemoveAll(go => !Root(go)._keepOnLoad);

        (activeSceneName, System.Action build) = _scenes[_pending];
        _pending = -1;
        build();
    }

    internal static void Reset()
    {
        _scenes.Clear();
        _pending = -1;
    }

    private static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);
}
