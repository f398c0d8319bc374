// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer and Material, not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingLayerID;

        /// <summary>
        /// Returns the stored material itself; Unity's getter first clones the shared material, so
        /// edits stay on that one renderer.
        /// </summary>
        public Material material { get => m_Material; set => m_Material = value; }
        public int sortingLayerID { get => m_SortingLayerID; set => m_SortingLayerID = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
    }

    // Keeps the properties set on it; there is no shader.
    public class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();

        public void SetTexture(string name, Texture value) => _textures[name] = value;
        public Texture GetTexture(string name) => _textures.TryGetValue(name, out var t) ? t : null;
        public void SetVector(string name, Vector4 value) => _vectors[name] = value;
        public Vector4 GetVector(string name) => _vectors.TryGetValue(name, out var v) ? v : Vector4.zero;
        public bool HasProperty(string name) => _textures.ContainsKey(name) || _vectors.ContainsKey(name);
    }
}
