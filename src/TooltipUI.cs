/*
 * Shows one tooltip panel with a title, description and sprite at a given position, remembering
 * which object requested it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TooltipUI : Singleton<TooltipUI>
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Image image;
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI descriptionText;

    GameObject showedObject;

    public void Show(string title, string description, Sprite sprite, Vector3 position, GameObject ShowedObject)
    {
        panel.SetActive(true);
        panel.transform.position = position;
        titleText.text = title;
        descriptionText.text = description;
        image.sprite = sprite;
        showedObject = ShowedObject;
    }

    public void Hide(GameObject obj)
    {
        // Only the object that last called Show can hide the panel, so a late Hide from a previous
        // object leaves the new tooltip open.
        if (obj == showedObject)
        {
            panel.SetActive(false);
        }
    }
}
