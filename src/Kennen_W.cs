/*
 * Draws a lightning line from Kennen p to target e that fades and turns itself off after half a
 * second. The LineRenderer is fetched once and cached. Each enable resets both widths to 4 and the
 * timer to 0.5. FixedUpdate keeps both ends on the two players and narrows the line by 8 per
 * second, about 0 at the end. OnDisable collapses both ends onto p.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kennen_W : MonoBehaviour
{
    public Kennen p;
    public Player e;
    LineRenderer lightning;
    float time;

    void OnEnable()
    {    
        if (lightning == null)
        {
            lightning = GetComponent<LineRenderer>();
            lightning.SetPositions(new Vector3[2] { transform.position, transform.position});
        }
        lightning.startWidth = 4f;
        lightning.endWidth = 4f;
        time = 0.5f;
        StartCoroutine(InActive());
    }

    void FixedUpdate()
    {
        lightning.SetPosition(0, p.transform.position);
        lightning.SetPosition(1, e.transform.position);
        
        if (time > 0)
        {
            time -= Time.deltaTime;
            lightning.startWidth -= 8 * Time.deltaTime;
            lightning.endWidth -= 8 * Time.deltaTime;
        }
    }

    void OnDisable()
    {
        lightning.SetPosition(0, p.transform.position);
        lightning.SetPosition(1, p.transform.position);
    }

    IEnumerator InActive()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
