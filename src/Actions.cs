using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coroutines that ease a local scale, a local position or a colour alpha to a target over a
/// duration of scaled time, used as StartCoroutine(Actions.ZoomTo(...)). Each one ends exactly
/// on its target.
/// </summary>
public static class Actions
{
    private static float busyFrom;
    private static float busyUntil;

    /// <summary>
    /// True while an easing started through ZoomTo, Move or FadeTo is within its duration. Kept as
    /// a window of game time rather than a count, so an easing cut short (its object deactivated
    /// or its scene unloaded) cannot leave it set.
    /// </summary>
    public static bool isBusy
    {
        get { return Time.time >= busyFrom && Time.time < busyUntil; }
    }

    public static IEnumerator ZoomTo(GameObject target, Vector3 localScale, float duration)
    {
        return Busy(Zoom(target.transform, localScale, duration, null), duration);
    }

    public static IEnumerator Move(GameObject target, Vector3 localPosition, float duration)
    {
        return Busy(Move(target.transform, localPosition, duration, null), duration);
    }

    /// <summary>
    /// Fades the alpha of the object's UI graphic (Image, Text) or sprite. Targets outside 0..1
    /// (callers pass -1 and 1.5) make it reach the end sooner; the alpha is kept within 0..1.
    /// </summary>
    public static IEnumerator FadeTo(GameObject target, float alpha, float duration)
    {
        return Busy(Fade(target, alpha, duration, null), duration);
    }

    public static IEnumerator FadeTo(Image image, float alpha, float duration)
    {
        return FadeTo(image.gameObject, alpha, duration);
    }

    private static IEnumerator Busy(IEnumerator easing, float duration)
    {
        if (!isBusy)
        {
            busyFrom = Time.time;
            busyUntil = Time.time;
        }
        busyUntil = Mathf.Max(busyUntil, Time.time + duration);
        return easing;
    }

    public static IEnumerator Zoom(Transform target, Vector3 localScale, float duration, Action<bool> done)
    {
        Vector3 from = target.localScale;
        return Ease(duration, f => target.localScale = f < 1f ? Vector3.Lerp(from, localScale, f) : localScale, done);
    }

    public static IEnumerator Move(Transform target, Vector3 localPosition, float duration, Action<bool> done)
    {
        Vector3 from = target.localPosition;
        return Ease(duration, f => target.localPosition = f < 1f ? Vector3.Lerp(from, localPosition, f) : localPosition, done);
    }

    public static IEnumerator Fade(GameObject target, float alpha, float duration, Action<bool> done)
    {
        Graphic graphic = target.GetComponent<Graphic>();
        SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
        float from = graphic != null ? graphic.color.a : sprite != null ? sprite.color.a : 0f;
        return Ease(duration, f =>
        {
            float a = Mathf.Clamp01(f < 1f ? Mathf.Lerp(from, alpha, f) : alpha);
            if (graphic != null)
            {
                Color color = graphic.color;
                color.a = a;
                graphic.color = color;
            }
            if (sprite != null)
            {
                Color color = sprite.color;
                color.a = a;
                sprite.color = color;
            }
        }, done);
    }

    /// <summary>
    /// Calls step once a frame with the eased fraction of the duration gone (ease-out), then with
    /// exactly 1 (where the steps set the target itself, not a Lerp of it), then done(true).
    /// </summary>
    public static IEnumerator Ease(float duration, Action<float> step, Action<bool> done)
    {
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            float f = time / duration;
            step(f * (2f - f));
            yield return null;
        }
        step(1f);
        if (done != null)
        {
            done(true);
        }
    }
}
