/*
 * Passes its serialized block value to the menu-block state when ChangeMenuBlockState is called.
 */
using UnityEngine;

public class GameMenuCloseBlocker : MonoBehaviour
{
    [SerializeField] private bool block;

    public void ChangeMenuBlockState()
    {
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(block);
    }
}
