/*
 * Blends a Light2D's color and intensity toward a target state over a duration, one blend at a
 * time: a new call stops the running blend and starts from the light's current values. The light
 * type switches only when a blend completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightTransition : MonoBehaviour
{
    [System.Serializable]
    public class LightState
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public Light2D.LightType type = Light2D.LightType.Point;
    }

    [Header("Переходы")]
    [SerializeField] float transitionDuration = 1f;

    Light2D light2D;
    Coroutine currentTransition;

    void Awake()
    {
        // No component is required, so the object must carry a Light2D.
        light2D = GetComponent<Light2D>();
    }

    public void TransitionTo(LightState target, float transitionTime = -1)
    {
        // -1 means the inspector duration; any other value is used as given, so 0 skips the loop
        // and applies the target at once.
        if(transitionTime == -1)
        {
            transitionTime = transitionDuration;
        }

        if (currentTransition != null)
            StopCoroutine(currentTransition);

        currentTransition = StartCoroutine(TransitionRoutine(target, transitionTime));
    }

    private IEnumerator TransitionRoutine(LightState target, float transitionDuration)
    {
        Color startColor = light2D.color;
        float startIntensity = light2D.intensity;

        float t = 0f;

        while (t < transitionDuration)
        {
            t += Time.deltaTime;
            // progress can pass 1 on the last frame; both Lerp calls clamp it, and the assignments
            // after the loop set the exact target.
            float progress = t / transitionDuration;

            light2D.color = Color.Lerp(startColor, target.color, progress);
            light2D.intensity = Mathf.Lerp(startIntensity, target.intensity, progress);

            yield return null;
        }

        // Финальное состояние
        light2D.color = target.color;
        light2D.intensity = target.intensity;
        // An interrupted blend never reaches this point, so its type is never applied.
        light2D.lightType = target.type;

        currentTransition = null;
    }
}
