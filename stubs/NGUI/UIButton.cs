// Stand-in for NGUI's UIButton: holds the sprite and the colour of each button state. Clicks reach
// the game through the host's `press` command (OnPress/OnClick messages), not through this class.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
    public string hoverSprite = "";
    public string pressedSprite = "";
    public string disabledSprite = "";

    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.white;
}
