// Stand-in for NGUI's UIGrid (lays out its children in a grid): the game only parents items under
// it and enables it; nothing is laid out.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
