/*
 * A per-player input asset that names the axes and keys that player reads, switched by its input
 * type. For gamepad players the movement axis names gain a "PS4_" prefix, while the look axes are
 * used as stored.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Controls/Mapper")]
public class ControllerMapping : ScriptableObject
{
    [SerializeField] private KeyCode[] keys = new KeyCode[6];
    public InputTypes input;
    [SerializeField] private string _horizontalAxis;
    [SerializeField] private string _verticalAxis;
    [SerializeField] private string _lookHorizontalAxis = "PS4_S2HorizontalP2";
    [SerializeField] private string _lookVerticalAxis = "PS4_S2VerticalP2";

    /// <summary>
    /// Casts the control to an index, so Forward reads keys[0] and Shoot reads keys[4]. The array
    /// must stay at least as long as the enum.
    /// </summary>
    public KeyCode GetKeyFor(Control control) => keys[(int) control];

    public bool isUsingMouse()
    {
        return input == InputTypes.Mouse;
    }

    public KeyCode GetShootKey()
    {
        switch (input)
        {
            case (InputTypes.PS4):
                return KeyCode.JoystickButton7;
            case (InputTypes.Mouse):
                return KeyCode.Mouse0;
        }

        // Reached only for input values outside the two cases, and falls back to the left mouse
        // button.
        return KeyCode.Mouse0;
    }

    /// <summary>
    /// The look axes are the asset's own, so each gamepad player reads its own stick.
    /// </summary>
    public string getLookHorizontal()
    {
        return _lookHorizontalAxis;
    }
    
    public string getLookVertical()
    {
        return _lookVerticalAxis;
    }

    public string getHorizontal()
    {
        switch (input)
        {
            case(InputTypes.PS4):
                // For example, axis "Horizontal" becomes "PS4_Horizontal", and that name must
                // exist in the Input Manager or Input.GetAxis throws.
                return "PS4_" + _horizontalAxis;
            case(InputTypes.Mouse):
                return _horizontalAxis;
        }

        return _horizontalAxis;
    }

    public string getVertical()
    {
        switch (input)
        {
            case(InputTypes.PS4):
                return "PS4_" + _verticalAxis;
            case(InputTypes.Mouse):
                return _verticalAxis;
        }

        return _verticalAxis;
    }
}
