// Stand-in for NGUI's UIButtonScale (scales a button while pressed): only its enabled flag is used.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
