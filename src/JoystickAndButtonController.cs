/*
 * Copies a joystick's axis into VirtualInput on every physics step, and clears every VirtualInput
 * axis and button whenever the component is enabled or disabled.
 */
using UnityEngine;

public class JoystickAndButtonController : MonoBehaviour 
{
    public TouchJoystickU5 joystick;

    public UnityEngine.UI.Button  fireButton;
    public UnityEngine.UI.Button  fireButton2;
    public UnityEngine.UI.Button  jumpButton;
    public UnityEngine.UI.Button  gasButton;
    public UnityEngine.UI.Button  breakButton;
    public UnityEngine.UI.Button  steerLeft;
    public UnityEngine.UI.Button  steerRight;

    /// <summary>
    /// Runs at the fixed physics rate and writes x to Horizontal and y to Vertical, so the virtual
    /// axes are refreshed in step with physics.
    /// </summary>
    void FixedUpdate()
    {
        VirtualInput.SetAxis (VirtualInput.Axis.Horizontal, joystick.axis.x);
        VirtualInput.SetAxis (VirtualInput.Axis.Vertical, joystick.axis.y);
    }


   void OnEnable()
    {
        ResetAll ();
    }

    void OnDisable()
    {
        ResetAll ();
    }

    /// <summary>
    /// Zeroes both axes and releases all seven buttons, so input held before a disable or re-enable
    /// does not carry over.
    /// </summary>
    void ResetAll()
    {
        VirtualInput.SetAxis (VirtualInput.Axis.Horizontal, 0.0f);
        VirtualInput.SetAxis (VirtualInput.Axis.Vertical, 0.0f);
        VirtualInput.SetButton (VirtualInput.Button.Gas, false);
        VirtualInput.SetButton (VirtualInput.Button.Break, false);
        VirtualInput.SetButton (VirtualInput.Button.Action, false);
        VirtualInput.SetButton (VirtualInput.Button.Leftward, false);
        VirtualInput.SetButton (VirtualInput.Button.Rightward, false);
        VirtualInput.SetButton (VirtualInput.Button.Action2, false);
        VirtualInput.SetButton (VirtualInput.Button.Jump, false);
    }
  
}
