// Stand-in for Cinemachine's virtual cameras, brain and blends (no camera motion), not the real package.
using System;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;

        public int Priority { get => m_Priority; set => m_Priority = value; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        /// <summary>
        /// Follow and LookAt are only stored in this stub; the real virtual camera moves toward and
        /// aims at them, which never happens here.
        /// </summary>
        public Transform m_Follow;
        public Transform m_LookAt;

        public Transform Follow { get => m_Follow; set => m_Follow = value; }
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }
    }

    [Serializable]
    public struct CinemachineBlendDefinition
    {
        public enum Style { Cut, EaseInOut }

        public Style m_Style;
        public float m_Time;

        public CinemachineBlendDefinition(Style style, float time)
        {
            m_Style = style;
            m_Time = time;
        }

        public float BlendTime => m_Style == Style.Cut ? 0f : m_Time;
    }

    public class CinemachineBlend
    {
        public CinemachineBlend(float duration) => Duration = duration;

        public float Duration { get; }
        public float TimeInBlend { get; set; }
        public bool IsComplete => TimeInBlend >= Duration - 1e-5f;
    }

    // Each frame: the live virtual camera with the highest priority becomes active; a change of
    // camera starts a blend (m_DefaultBlend) that ActiveBlend shows until its time has passed.
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);

        private CinemachineVirtualCameraBase m_Active;

        public CinemachineBlend ActiveBlend { get; private set; }
        public CinemachineVirtualCameraBase ActiveVirtualCamera => m_Active != null ? m_Active : null;

        private void Update()
        {
            if (ActiveBlend != null)
            {
                ActiveBlend.TimeInBlend += Time.deltaTime;
                if (ActiveBlend.IsComplete) ActiveBlend = null;
            }

            CinemachineVirtualCameraBase best = m_Active != null && m_Active.enabled && m_Active.gameObject.activeInHierarchy ? m_Active : null;
            foreach (CinemachineVirtualCameraBase cam in FindObjectsOfType<CinemachineVirtualCameraBase>())
            {
                if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                // With equal priority, the current camera stays live, or else the first one found
                // wins; real Cinemachine prefers the most recently enabled camera.
                if (best == null || cam.Priority > best.Priority) best = cam;
            }
            if (best == m_Active) return;

            float time = m_DefaultBlend.BlendTime;
            ActiveBlend = m_Active != null && best != null && time > 0f ? new CinemachineBlend(time) : null;
            m_Active = best;
        }
    }
}
