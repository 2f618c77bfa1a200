using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that move a value over time.
/// </summary>
public static class GarnorexLerpLikePro
{
    /// <summary>
    /// Sets the value lerped from from to to each frame over duration scaled seconds, ends on to,
    /// then calls onComplete.
    /// </summary>
    public static IEnumerator LerpIEnumerator(float duration, Vector3 from, Vector3 to, Action<Vector3> onValue, Action onComplete)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            onValue(Vector3.Lerp(from, to, elapsed / duration));
            yield return null;
            elapsed += Time.deltaTime;
        }

        onValue(to);
        if (onComplete != null)
            onComplete();
    }
}
