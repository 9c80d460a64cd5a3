/*
 * Resizes an orthographic camera so the view keeps the width of a base resolution on the current
 * screen. For a UI camera, it also scales this object by the same size. Nothing is done when
 * Global.bLongAspect is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScalableCamera : MonoBehaviour
{
    public Camera cam;
    public bool UI_Camera;

    public float baseWidth;
    public float baseHeight;

    private float baseRatio;
    private float currentSize;
    private float aspectRatio;
    private float differSize;
    private float resultSize;

    private Scene scene;
    // Use this for initialization
    void Start()
    {
        // With the long-aspect flag set, the camera keeps its scene size and the object is not
        // rescaled.
        if (Global.bLongAspect)
            return;

        baseRatio = baseWidth / baseHeight;
        currentSize = cam.orthographicSize;

        Scailing();

        scene = SceneManager.GetActiveScene();
        if (UI_Camera)
        {
            transform.localScale = new Vector3(resultSize, resultSize, resultSize);
        }
    }

    void Scailing()
    {
        aspectRatio = (float)Screen.width / (float)Screen.height;
        // Example: a base of 720x1280 gives a ratio of 0.5625. With size 5 on a 1080x2400 screen
        // (aspect 0.45), the result is 5 / 0.45 * 0.5625 = 6.25: a taller view with the same
        // width.
        differSize = currentSize / aspectRatio;
        resultSize = differSize * baseRatio;

        cam.orthographicSize = resultSize;

        if(UI_Camera)
        {
            transform.localScale = new Vector3(resultSize, resultSize, resultSize);
        }
    }
}
