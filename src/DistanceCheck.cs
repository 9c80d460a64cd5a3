using UnityEngine;

/// <summary>
/// Logs the 2D distance between two transforms every frame.
/// </summary>
public class DistanceCheck : MonoBehaviour
{
    public Transform a;
    public Transform b;

    // Update is called once per frame
    void Update()
    {
        float dist = Vector2.Distance((Vector2)a.position, (Vector2)b.position);
        Debug.Log(dist);
    }
}
