// Stand-in for Unity's standard assets, not them: the cross-platform input reads the same axes as Input.
namespace UnityStandardAssets.CrossPlatformInput;

public static class CrossPlatformInputManager
{
    public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
}
