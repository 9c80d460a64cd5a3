/*
 * Each enable sets the UIPanel back to full opacity and restarts its TweenAlpha from the
 * beginning; disabling also restores full opacity.
 */
using UnityEngine;

public class PanelTween : MonoBehaviour
{
    private UIPanel panel;
    private TweenAlpha tween;

    private void OnEnable()
    {
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
        }
        if(tween == null)
        {
            tween = GetComponent<TweenAlpha>();
        }
        if (panel != null)
        {
            panel.alpha = 1;
        }
        tween.ResetToBeginning();
        tween.enabled = true;
    }

    private void OnDisable()
    {
        if (panel != null)
        {
            panel.alpha = 1;
        }
    }
}
