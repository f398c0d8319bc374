using UnityEngine;

/// <summary>
/// Plays one-shot sound effects through the AudioSource on this object. A null clip plays nothing,
/// since callers pass unset clips unchecked.
/// </summary>
public class SoundsManager : Singleton<SoundsManager>
{
    public void PlaySoundClip(AudioClip clip)
    {
        if (clip != null)
            GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
