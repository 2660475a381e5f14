using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The easings of Actions for code that has no MonoBehaviour of its own to run them. They run on
/// a hidden runner object made on first use in the current scene, so a scene load stops them
/// together with the objects they move. The callback gets true when the target is reached.
/// </summary>
public static class TransformService
{
    private static Runner runner;

    /// <summary>
    /// Component of the hidden object that runs the easings.
    /// </summary>
    public class Runner : MonoBehaviour
    {
    }

    public static void Move(this Transform transform, Vector3 localPosition, float duration, Action<bool> done = null)
    {
        Run(Actions.Move(transform, localPosition, duration, done));
    }

    public static void Fade(Image image, float alpha, float duration, Action<bool> done)
    {
        Run(Actions.Fade(image.gameObject, alpha, duration, done));
    }

    public static void Rotate(Transform transform, Quaternion localRotation, float duration, Action<bool> done)
    {
        Quaternion from = transform.localRotation;
        Run(Actions.Ease(duration,
            f => transform.localRotation = f < 1f ? Quaternion.Slerp(from, localRotation, f) : localRotation, done));
    }

    public static void Zoom(Transform transform, Vector3 localScale, float duration)
    {
        Run(Actions.Zoom(transform, localScale, duration, null));
    }

    private static void Run(IEnumerator easing)
    {
        if (runner == null)
        {
            runner = new GameObject("TransformService").AddComponent<Runner>();
        }
        runner.StartCoroutine(easing);
    }
}
