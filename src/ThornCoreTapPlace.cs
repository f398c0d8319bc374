/*
 * Each click on this area counts as a miss in the linked minigame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThornCoreTapPlace : MonoBehaviour, IPointerClickHandler
{
    public ThornCoreMinigame game;

    public void OnPointerClick(PointerEventData eventData)
    {
        game.OnButtonMissed();
    }

}
