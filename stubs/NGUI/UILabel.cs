// Stand-in for NGUI's UILabel: a text widget. Holds its text and gradient settings; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public bool applyGradient;
    public Color gradientBottom = Color.white;
}
