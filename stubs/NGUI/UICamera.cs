// Stand-in for NGUI's UICamera (the camera that receives UI input). mainCamera is the Camera on the
// first enabled UICamera, so the host puts a UICamera on the UI camera's object as the scene does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    public static Camera mainCamera
    {
        get
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    Camera cam = list[i].GetComponent<Camera>();
                    if (cam != null)
                        return cam;
                }
            }
            return null;
        }
    }

    void OnEnable()
    {
        if (!list.Contains(this))
            list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
