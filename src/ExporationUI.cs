using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The exploration HUD and game menu. The HUD is hidden while any block key is held. The menu
/// opens only while nothing blocks it, and obeys the UI events' menu block and close.
/// </summary>
public class ExporationUI : Singleton<ExporationUI>
{
    // A child object: hiding this object itself would also drop the event subscriptions.
    [SerializeField] private GameObject hud;
    [SerializeField] private GameObject menu;

    private const string MenuBlock = "Menu";

    private readonly HashSet<string> blocks = new HashSet<string>();
    private bool menuBlocked;

    private void OnEnable()
    {
        GameEventsManager.Instance.uiEvents.onChangeBlockMenuState += ChangeBlockMenuState;
        GameEventsManager.Instance.uiEvents.onCloseMenu += CloseMenu;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.uiEvents.onChangeBlockMenuState -= ChangeBlockMenuState;
        GameEventsManager.Instance.uiEvents.onCloseMenu -= CloseMenu;
    }

    /// <summary>
    /// Blocks are a set of keys ("Battle", "Dialogue", "Cutscene", "Tutorial"), not a counter.
    /// </summary>
    public void AddBlock(string key)
    {
        blocks.Add(key);
        CloseMenu();
        UpdateHUD();
    }

    public void RemoveBlock(string key)
    {
        blocks.Remove(key);
        UpdateHUD();
    }

    /// <summary>
    /// Opens the game menu and stops the player while it is open.
    /// </summary>
    public void OpenMenu()
    {
        if (menuBlocked || blocks.Count > 0 || menu == null)
            return;

        menu.SetActive(true);
        PlayerController.Instance.AddBlock(MenuBlock);
        GameEventsManager.Instance.uiEvents.OpenMenu();
    }

    public void CloseMenu()
    {
        if (menu != null)
            menu.SetActive(false);
        PlayerController.Instance.RemoveBlock(MenuBlock);
    }

    // A blocked menu is shut and stays shut.
    private void ChangeBlockMenuState(bool block)
    {
        menuBlocked = block;
        if (block)
            CloseMenu();
    }

    private void UpdateHUD()
    {
        if (hud != null)
            hud.SetActive(blocks.Count == 0);
    }
}
