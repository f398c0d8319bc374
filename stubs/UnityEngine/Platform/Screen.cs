// Stand-in for Unity's UnityEngine.Screen, Resolution, FullScreenMode, QualitySettings and Cursor, not the real engine.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public Resolution(int width, int height, int refreshRate) { this.width = width; this.height = height; this.refreshRate = refreshRate; }
    }

    // Keeps the values set on it (back to defaults on EngineLoop.Reset). The host may set resolutions and currentResolution.
    public static class Screen
    {
        private static Resolution[] s_Resolutions;

        static Screen()
        {
            Reset();
            EngineLoop.Resetting += Reset;
        }

        private static void Reset()
        {
            s_Resolutions = new[] { new Resolution(1280, 720, 60), new Resolution(1920, 1080, 60) };
            currentResolution = new Resolution(1920, 1080, 60);
            fullScreenMode = FullScreenMode.FullScreenWindow;
        }

        // A fresh copy each time, as in Unity.
        public static Resolution[] resolutions
        {
            get => (Resolution[])s_Resolutions.Clone();
            set => s_Resolutions = value?.ToArray() ?? Array.Empty<Resolution>();
        }

        public static Resolution currentResolution { get; set; }
        public static FullScreenMode fullScreenMode { get; set; }

        public static bool fullScreen
        {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }

        /// <summary>
        /// Applies at once and sets currentResolution even for Windowed. Unity switches when the
        /// frame ends, and in a window currentResolution reports the desktop's resolution.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
        {
            currentResolution = new Resolution(width, height, preferredRefreshRate);
            fullScreenMode = fullscreenMode;
        }
    }

    public static class QualitySettings
    {
        static QualitySettings() => EngineLoop.Resetting += () => vSyncCount = 1;

        public static int vSyncCount { get; set; } = 1;
    }

    public static class Cursor
    {
        static Cursor() => EngineLoop.Resetting += () => visible = true;

        public static bool visible { get; set; } = true;
    }
}
