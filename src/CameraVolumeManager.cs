/*
 * Fades a URP Volume's Vignette smoothness toward a target over time. Start looks up the Vignette
 * override once, and without one FadeVignetteTo does nothing. A new fade stops the running one and
 * starts from the current value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class CameraVolumeManager : Singleton<CameraVolumeManager>
{
    [SerializeField] private Volume volume;

    private Vignette vignette;
    private Coroutine currentRoutine;

    private void Start()
    {
        if (!volume.profile.TryGet(out vignette))
        {
            Debug.LogWarning("Vignette не найден в профиле!");
        }
    }

    public void FadeVignetteTo(float targetSmoothness, float duration)
    {
        if (vignette == null)
            return;

        if (currentRoutine != null)
            StopCoroutine(currentRoutine);

        currentRoutine = StartCoroutine(FadeSmoothnessRoutine(targetSmoothness, duration));
    }

    private IEnumerator FadeSmoothnessRoutine(float targetSmoothness, float duration)
    {
        float startIntensity = vignette.smoothness.value;
        float elapsed = 0f;

        // A duration of 0 or less skips the loop and snaps to the target. With duration 1 and 0.4
        // s frames, t goes 0.4, 0.8, 1.2, and Lerp clamps the last value to the target.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;

            vignette.smoothness.Override(Mathf.Lerp(startIntensity, targetSmoothness, t));
            yield return null;
        }

        vignette.smoothness.Override(targetSmoothness);
    }
}
