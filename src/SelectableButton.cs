using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button that tells when it is selected or deselected (keyboard, gamepad or Select()), e.g. to
/// show a tooltip or highlight the target.
/// </summary>
public class SelectableButton : Button
{
    public Action onSelectAction;
    public Action onDeselectAction;

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        onSelectAction?.Invoke();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        onDeselectAction?.Invoke();
    }
}
