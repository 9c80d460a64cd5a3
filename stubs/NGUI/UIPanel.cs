// Stand-in for NGUI's UIPanel: the panel that groups widgets. Holds its alpha and clip offset;
// nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public Vector2 clipOffset;
}
