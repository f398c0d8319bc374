// Stand-in for Unity's UnityEngine.Camera, Canvas and RenderMode, not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Empty here, while Unity's Camera has many members.
    /// </summary>
    public sealed class Camera : Behaviour
    {
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_Camera;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    }
}
