/*
 * Makes a Light2D's volume intensity swing by plus or minus range around its starting value,
 * updating every frame.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Light2D))]
public class LightPulse : MonoBehaviour
{
    [SerializeField] float speed = 2f;
    [SerializeField] float range = 0.3f;

    Light2D light2D;

    private void Start()
    { 
        light2D = GetComponent<Light2D>();
        // Each light gets a random speed within half of its own; for example, 2 becomes a value
        // from 1 to 3, so the lights do not pulse in step.
        speed += Random.Range(-speed / 2, speed / 2);
        Pulse();
    }
    public void Pulse()
    {
        StartCoroutine(PulseRoutine());
    }

    private System.Collections.IEnumerator PulseRoutine()
    {
        // The base is read once, so any later outside change to volumeIntensity is overwritten.
        float baseIntensity = light2D.volumeIntensity;
        while (true)
        {
            light2D.volumeIntensity = baseIntensity + Mathf.Sin(Time.time * speed) * range;
            yield return null;
        }
    }
}
