// Stand-in for Unity's UnityEngine.Texture, Texture2D, Sprite and texture enums, not the real engine.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, RGBAHalf = 17 }
    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; private protected set; }
        public int height { get; private protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    // Holds a real pixel array, row by row from the bottom row up (Unity's order).
    public sealed class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative.");
            this.width = width;
            this.height = height;
            format = textureFormat;
            _pixels = new Color[width * height];
        }

        public TextureFormat format { get; }

        // Reads outside the texture clamp or repeat by wrapMode.
        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, width - 1);
                y = Mathf.Clamp(y, 0, height - 1);
            }
            else
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            return _pixels[y * width + x];
        }

        // Writes outside the texture are ignored.
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _pixels.Length)
                throw new ArgumentException("SetPixels needs width * height colors.");
            _pixels = (Color[])colors.Clone();
        }

        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }

        // Host use: a sprite over a texture (only the texture is kept); texture may be null for a plain marker sprite.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, name = texture != null ? texture.name : null };
    }
}
