// Stand-in for URP's UnityEngine.Rendering.Universal (Light2D, camera data, Vignette), not the real package.
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public abstract class Light2DBase : MonoBehaviour
    {
    }

    /// <summary>
    /// Light2D only stores its values in this stub and lights nothing, unlike URP's Light2D.
    /// </summary>
    public sealed class Light2D : Light2DBase
    {
        public enum LightType { Parametric = 0, Freeform = 1, Sprite = 2, Point = 3, Global = 4 }

        [SerializeField] private LightType m_LightType = LightType.Point;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private float m_LightVolumeIntensity = 1f;

        public LightType lightType { get => m_LightType; set => m_LightType = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public float intensity { get => m_Intensity; set => m_Intensity = value; }
        public float volumeIntensity { get => m_LightVolumeIntensity; set => m_LightVolumeIntensity = value; }
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        private List<Camera> m_Cameras = new List<Camera>();

        /// <summary>
        /// In this stub every camera returns the same list, while URP gives null for a camera that
        /// is not a Base camera.
        /// </summary>
        public List<Camera> cameraStack => m_Cameras;
    }

    public static class CameraExtensions
    {
        // The camera's UniversalAdditionalCameraData, added on first use.
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            if (camera.gameObject.TryGetComponent(out UniversalAdditionalCameraData data)) return data;
            return camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
        }
    }

    public sealed class Vignette : VolumeComponent
    {
        public ClampedFloatParameter smoothness = new ClampedFloatParameter(0.2f, 0.01f, 1f);
    }
}
