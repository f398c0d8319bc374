// Stand-in for Unity's UnityEngine.Rect, not the real engine.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        private float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        /// <summary>
        /// Read-only here, unlike Unity, where these have setters.
        /// </summary>
        public float x => m_X;
        public float y => m_Y;
        public float width => m_Width;
        public float height => m_Height;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_Width, m_Height);
    }
}
