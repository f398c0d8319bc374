/*
 * Three menu events, each raised by the method below it, and raising with no subscriber does
 * nothing; ChangeBlockMenuState passes its flag unchanged.
 */
using System;

// Game menu events.
public class UIEvents
{
    public event Action onOpenMenu;

    public void OpenMenu()
    {
        onOpenMenu?.Invoke();
    }

    public event Action<bool> onChangeBlockMenuState;

    public void ChangeBlockMenuState(bool block)
    {
        onChangeBlockMenuState?.Invoke(block);
    }

    public event Action onCloseMenu;

    public void CloseMenu()
    {
        onCloseMenu?.Invoke();
    }
}
