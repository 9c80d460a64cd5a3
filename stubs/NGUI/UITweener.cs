// Stand-in for NGUI's UITweener: the base of the tweens. While enabled it runs once from 'from' to
// 'to' over 'duration' seconds after 'delay' (unscaled time, as NGUI's default), then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;

    float elapsed;

    /// <summary>Rewinds to the start and applies the 'from' value.</summary>
    public void ResetToBeginning()
    {
        elapsed = 0f;
        Sample(0f);
    }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        if (elapsed < delay)
            return;
        float factor = duration > 0f ? System.Math.Min((elapsed - delay) / duration, 1f) : 1f;
        Sample(factor);
        if (factor >= 1f)
            enabled = false;
    }

    /// <summary>Applies the value at factor 0..1 between 'from' and 'to'.</summary>
    protected abstract void Sample(float factor);
}
