/*
 * Plays a notice popup each time the object is enabled by restarting its alpha and scale tweens,
 * then deactivates it once the alpha tween's delay plus duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeAlarm : MonoBehaviour
{
    private TweenAlpha tween;
    private TweenScale tween_s;
    public UILabel txt_notice;

    private void OnEnable()
    {
        if (tween == null)
        {
            tween = GetComponent<TweenAlpha>();
        }
        if (tween_s == null)
        {
            tween_s = GetComponent<TweenScale>();
        }
        tween.ResetToBeginning();
        tween.enabled = true;
        tween_s.ResetToBeginning();
        tween_s.enabled = true;
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        yield return new WaitForSeconds(tween.duration + tween.delay);
        // The scale tween is restarted from its beginning on the next enable.
        this.transform.localScale = new Vector3(1, 0, 1);
        this.gameObject.SetActive(false);
    }
}
