/*
 * Dialogue speaker asset that pairs a localized name with a sprite, exposed through read-only
 * properties. SpeakerData pairs a name with a sprite path string.
 */
using NorderenLocalization;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSpeaker", menuName = "Dialogue/Speaker")]
public class Speaker : ScriptableObject
{

    public LocalizedString speakerLocalizedString;

    [SerializeField]
    private Sprite speakerSprite;

    public LocalizedString SpeakerLocalizedString => speakerLocalizedString;
    public Sprite SpeakerSprite => speakerSprite;

}

[System.Serializable]
public class SpeakerData
{

    public LocalizedString name;
    public string spritePath;

}
