/*
 * Asset, created from the Tutorial/Info menu, holding a localized tutorial name and ordered pages
 * of localized text, each with an optional picture.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "InfoObject", menuName = "Tutorial/Info")]
public class TutorialInfo : ScriptableObject
{
    public LocalizedString TutorialName;
    public InfoPage[] Pages;

    [System.Serializable]
    public class InfoPage
    {
        public LocalizedString PageDescription;
        public Sprite PageSprite;
    }
}
