using UnityEngine;

/// <summary>
/// Plays one-shot sound effects. A null clip plays nothing, since callers pass unset clips unchecked.
/// </summary>
public class SoundsManager : Singleton<SoundsManager>
{
    [SerializeField] private AudioSource audioSource;

    public void PlaySoundClip(AudioClip clip)
    {
        if (clip == null)
            return;
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
            return;

        audioSource.PlayOneShot(clip);
    }
}
