/*
 * Forwards its serialized smoothness target and duration to the CameraVolumeManager vignette fade
 * whenever ChangeVignette is called.
 */
using UnityEngine;
public class CameraVignetteChanger : MonoBehaviour
{
    [SerializeField] float smoothness;
    [SerializeField] float duration;
    public void ChangeVignette()
    {
        Singleton<CameraVolumeManager>.Instance.FadeVignetteTo(smoothness, duration);
    }
}
