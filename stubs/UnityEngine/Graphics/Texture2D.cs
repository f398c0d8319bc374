// Stand-in for Unity's UnityEngine.Texture, Texture2D, Sprite and texture enums, not the real engine.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGBAHalf = 17, RGBAFloat = 20 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    // Holds a real pixel array, row by row from the bottom row up (Unity's order).
    public sealed class Texture2D : Texture
    {
        private readonly int _width, _height;
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative.");
            _width = width;
            _height = height;
            format = textureFormat;
            _pixels = new Color[width * height];
        }

        public override int width { get => _width; set => throw new NotSupportedException("Texture2D width is fixed."); }
        public override int height { get => _height; set => throw new NotSupportedException("Texture2D height is fixed."); }
        public TextureFormat format { get; }

        // Reads outside the texture clamp or repeat by wrapMode.
        public Color GetPixel(int x, int y)
        {
            if (_width == 0 || _height == 0) return Color.clear;
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, _width - 1);
                y = Mathf.Clamp(y, 0, _height - 1);
            }
            else
            {
                x = ((x % _width) + _width) % _width;
                y = ((y % _height) + _height) % _height;
            }
            return _pixels[y * _width + x];
        }

        // Writes outside the texture are ignored.
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= _width || y >= _height) return;
            _pixels[y * _width + x] = color;
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _pixels.Length)
                throw new ArgumentException("SetPixels needs width * height colors.");
            _pixels = (Color[])colors.Clone();
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // Host use: a sprite over (part of) a texture; texture may be null for a plain marker sprite.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : null };
        }
    }
}
