/*
 * Shows a paged info panel for a TutorialInfo asset. ActivateTutorial adds a "Tutorial" block to
 * the player controller and the exploration UI, starts at page zero and opens the panel.
 * ToNextPage advances one page at a time; after the last page, EndTutorial removes those blocks
 * and hides the panel.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

public class TutorialInfoManager : Singleton<TutorialInfoManager>
{
    [Header("UI")]
    [SerializeField] private LocalizeStringEvent tutorialNameText;
    [SerializeField] private LocalizeStringEvent tutorialDescriptionText;
    [SerializeField] private LocalizeStringEvent tutorialButtonText;
    [SerializeField] private Image tutorialImage;

    public GameObject TutorialPanelObject;

    private TutorialInfo currentTutorial;
    private int currentPage;

    public void ActivateTutorial(TutorialInfo tutorial)
    {
        PlayerController.Instance.AddBlock("Tutorial");
        ExporationUI.Instance.AddBlock("Tutorial");
        currentTutorial = tutorial;

        currentPage = 0;
        tutorialNameText.StringReference = tutorial.TutorialName;

        TutorialPanelObject.SetActive(true);
        DisplayInfo();
    }

    public void ToNextPage()
    {
        currentPage++;
        if (currentPage >= currentTutorial.Pages.Length)
        {
            EndTutorial();
            return;
        }

        DisplayInfo();
    }

    private void DisplayInfo()
    {
        // A page without a sprite keeps the image from the previous page.
        if (currentTutorial.Pages[currentPage].PageSprite != null)
        {
            tutorialImage.sprite = currentTutorial.Pages[currentPage].PageSprite;
        }
        tutorialDescriptionText.StringReference = currentTutorial.Pages[currentPage].PageDescription;
        // The page number is shown one-based: on the second of three pages the button gets
        // currentPage 2 and allPages 3.
        tutorialButtonText.StringReference["currentPage"] = new IntVariable { Value = currentPage+1 };
        tutorialButtonText.StringReference["allPages"] = new IntVariable { Value = currentTutorial.Pages.Length };
        // Re-renders the button text so the new variable values appear.
        tutorialButtonText.RefreshString();
    }

    private void EndTutorial()
    {
        PlayerController.Instance.RemoveBlock("Tutorial");
        ExporationUI.Instance.RemoveBlock("Tutorial");
        TutorialPanelObject.SetActive(false);
    }
}
