// Stand-in for Unity's UnityEngine.EventSystems (event data, handler interfaces, EventSystem, UIBehaviour), not the real package.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    // Filled by whoever delivers the pointer event (the host); there is no camera.
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 scrollDelta { get; set; }
        public Camera pressEventCamera => null;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IScrollHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }

    // The selection is kept even when no EventSystem object exists, so Selectable.Select works in a bare world.
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private static GameObject s_Selected;
        private static bool s_Selecting;

        static EventSystem() => EngineLoop.Resetting += () => { s_Current = null; s_Selected = null; };

        public static EventSystem current
        {
            get => s_Current != null ? s_Current : null;
            set => s_Current = value;
        }

        private static GameObject CurrentSelected => s_Selected != null ? s_Selected : null;

        private void OnEnable()
        {
            if (current == null) current = this;
        }

        private void OnDisable()
        {
            if (ReferenceEquals(s_Current, this)) s_Current = null;
        }

        public void SetSelectedGameObject(GameObject selected) => Select(selected, new BaseEventData(this));

        // Deselects the old object (IDeselectHandler), then selects the new one (ISelectHandler).
        internal static void Select(GameObject selected, BaseEventData data)
        {
            // A select made from inside a select or deselect handler is dropped silently here;
            // Unity's EventSystem also ignores it but logs an error.
            if (s_Selecting) return;
            GameObject old = CurrentSelected;
            if (old == selected) return;
            s_Selecting = true;
            try
            {
                if (old != null)
                    foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(data);
                s_Selected = selected;
                if (selected != null)
                    foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(data);
            }
            finally
            {
                s_Selecting = false;
            }
        }
    }
}
