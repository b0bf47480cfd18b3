/// <summary>
/// The device a ControllerMapping selects its keys, axes and aiming mode for.
/// </summary>
public enum InputTypes
{
    Mouse, PS4
}
