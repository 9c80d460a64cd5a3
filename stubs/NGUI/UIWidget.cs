// Stand-in for NGUI's UIWidget: the base of the drawn widgets. Holds a colour (alpha is its a)
// and a size; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
