/*
 * Hands out reusable GameObjects from caller-owned lists: the first inactive entry is reused, a
 * new copy is added while the list holds fewer than 30, and at 30 or more the oldest entry is
 * forcibly recycled.
 */
using System.Collections.Generic;
using UnityEngine;


public class ObjectPool : MonoBehaviour
{

    /// <summary>
    /// Nothing here activates a reused object, so the caller must activate it; otherwise the next
    /// call returns the same one.
    /// </summary>
    public static GameObject Pool(List<GameObject> obj_List, GameObject obj , bool bullet = false)
    {
        if (obj_List == null)
        {
            // A new empty list leads to the instantiate branch below.
            obj_List = new List<GameObject>();
        }
        GameObject result = null;
        if (obj_List.Count > 0)
        {
            for (int i = 0; i < obj_List.Count; i++)
            {
                if (!obj_List[i].activeInHierarchy)
                {
                    result = obj_List[i];
                    return result;
                }
            }
            if (obj_List.Count < 30)
            {
                if (obj_List[obj_List.Count - 1].gameObject.activeInHierarchy)
                {
                    GameObject _object = Instantiate(obj);
                    obj_List.Add(_object);
                    result = _object;
                }
            }
            else
            {
                // Deactivating before reuse lets the caller's activation trigger OnEnable again.
                // For example, with 30 bullets active, the next request takes back bullet 0.
                obj_List[0].SetActive(false);
                result = obj_List[0];
            }
        }
        else
        {
            GameObject _object = Instantiate(obj);
            obj_List.Add(_object);
            result = _object;
        }
        return result;
    }

    /// <summary>
    /// Same policy as Pool, but new copies are parented under parent with unit local scale;
    /// obj_List must not be null.
    /// </summary>
    public static GameObject UI_Pool(List<GameObject> obj_List, GameObject obj, Transform parent)
    {
        
        GameObject result = null;
        if (obj_List.Count > 0)
        {
            for (int i = 0; i < obj_List.Count; i++)
            {
                if (!obj_List[i].activeInHierarchy)
                {
                    result = obj_List[i];
                    return result;
                }
            }
            if (obj_List.Count < 30)
            {
                if (obj_List[obj_List.Count - 1].gameObject.activeInHierarchy)
                {
                    GameObject _object = Instantiate(obj);
                    _object.transform.SetParent(parent);
                    _object.transform.localScale = Vector3.one;
                    obj_List.Add(_object);
                    result = _object;
                }
            }
            else
            {
                obj_List[0].SetActive(false);
                result = obj_List[0];
            }
        }
        else
        {
            GameObject _object = Instantiate(obj);
            _object.transform.SetParent(parent);
            _object.transform.localScale = Vector3.one;
            obj_List.Add(_object);
            result = _object;
        }
        return result;
    }

}
