// Stand-in for NGUI's UIScrollView (drag-scrolled content): the game only enables and disables it.
// The host's `move` command sets positions as dragging would.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
