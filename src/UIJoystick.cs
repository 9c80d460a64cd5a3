using UnityEngine;

/// <summary>
/// Battle joystick. Player reads isPressed or isKeyboardInput to walk and the sign of dir.x for the
/// direction; champions move only sideways, so dir.y stays 0. With keyboard emulation the left and
/// right arrow keys drive the first joystick of the battle (the local player's).
/// </summary>
public class UIJoystick : MonoBehaviour
{
    public bool isPressed;
    public bool isKeyboardInput;
    /// <summary>
    /// On when the game runs without a touch screen, as on this machine. Champions also read it to
    /// cast Q, W, E and R from the keyboard.
    /// </summary>
    public bool isKeyboardEmulation = true;
    public Vector2 dir;

    void Update()
    {
        if (!isKeyboardEmulation)
            return;

        // Only Joysticks[0] listens to the keys, so in a Friend match the second player is not
        // moved by them too.
        if (GameEngine.engine.Joysticks[0] != this)
            return;

        float x = 0;
        if (Input.GetKey(KeyCode.RightArrow))
            x += 1;
        if (Input.GetKey(KeyCode.LeftArrow))
            x -= 1;

        if (x != 0)
        {
            isKeyboardInput = true;
            isPressed = true;
            dir = new Vector2(x, 0);
        }
        else if (isKeyboardInput)
        {
            // Keys released: stop as a lifted finger does.
            JoystickReset();
        }
    }

    public void JoystickReset()
    {
        isPressed = false;
        isKeyboardInput = false;
        dir = Vector2.zero;
    }
}
