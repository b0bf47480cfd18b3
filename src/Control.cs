/// <summary>
/// Actions that index ControllerMapping's key array by their integer value.
/// </summary>
public enum Control
{
    Forward,Backwards,Right,Left, Shoot
}
