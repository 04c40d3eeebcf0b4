// Stand-in for the on-screen joystick asset: joysticks are found by name, and the start sets their axes
// from the player's touch.
using System.Collections.Generic;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    private static readonly Dictionary<string, UltimateJoystick> joysticks = new Dictionary<string, UltimateJoystick>();

    public string joystickName;
    private float horizontal, vertical;

    private void Awake()
    {
        joysticks[joystickName] = this;
    }

    public static UltimateJoystick GetJoystick(string name)
    {
        return joysticks[name];
    }

    public static float GetHorizontalAxis(string name)
    {
        return joysticks[name].horizontal;
    }

    public static float GetVerticalAxis(string name)
    {
        return joysticks[name].vertical;
    }

    /// <summary>The player holds the stick there, each axis from -1 to 1; 0 and 0 lets go.</summary>
    public void Touch(float horizontal, float vertical)
    {
        this.horizontal = horizontal;
        this.vertical = vertical;
    }

    public void ResetJoystick()
    {
        Touch(0, 0);
    }
}
