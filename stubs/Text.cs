// Stand-in for the Unity engine, not the engine: a UI Text holds its text, with no renderer.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text { get; set; }
}
