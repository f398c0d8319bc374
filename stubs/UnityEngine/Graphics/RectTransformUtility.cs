// Stand-in for Unity's UnityEngine.RectTransformUtility, not the real engine.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Plain math: the screen point relative to the rect's world position (camera ignored).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}
