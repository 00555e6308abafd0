// Stand-in for Unity's rendering types (engine, not rebuilt): Texture, Texture2D, Sprite, Material,
// Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer and TextMesh. Nothing is drawn; they keep
// the values the scripts set (textures and numbers on a material, a renderer's sprite and visibility) and
// give sizes where the scripts measure them (a sprite's bounds at 100 pixels per unit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        /// <summary>A blank placeholder texture of 100 x 100 pixels.</summary>
        public Texture() : this(100, 100)
        {
        }

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }

    public class Texture2D : Texture
    {
        /// <summary>A blank placeholder texture of 100 x 100 pixels.</summary>
        public Texture2D()
        {
        }

        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public class Sprite : Object
    {
        private const float PixelsPerUnit = 100f;

        private Rect m_Rect;
        private Vector2 m_Pivot;

        /// <summary>A blank placeholder sprite of 100 x 100 pixels, pivot in the middle.</summary>
        public Sprite()
        {
            m_Rect = new Rect(0f, 0f, 100f, 100f);
            m_Pivot = new Vector2(0.5f, 0.5f);
        }

        /// <summary>A sprite showing rect of texture; pivot is relative to rect (0..1 on each axis).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Rect = rect;
            sprite.m_Pivot = pivot;
            return sprite;
        }

        /// <summary>Local-space box of the sprite in world units, offset by its pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / PixelsPerUnit, m_Rect.height / PixelsPerUnit, 0f);
                Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_Textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_TextureOffsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return m_TextureOffsets.TryGetValue(name, out value) ? value : Vector2.zero;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        /// <summary>Kept as a float, as the engine does.</summary>
        public void SetInt(string name, int value)
        {
            m_Floats[name] = value;
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials;

        public bool enabled = true;

        /// <summary>The renderer's first material (made on first use).</summary>
        public Material material
        {
            get { return materials[0]; }
        }

        /// <summary>The renderer's own materials (one, made on first use, unless set).</summary>
        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new Material[] { new Material() };
                    m_Materials[0].name = name + " (Instance)";
                }
                return m_Materials;
            }
        }

        /// <summary>World-space box; a renderer without a shape has a zero-size box at its position.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        /// <summary>World-space box around the sprite's corners, through the transform.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds local = sprite.bounds;
                Vector3 half = local.size * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 4; i++)
                {
                    Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, 0f);
                    Vector3 w = transform.TransformPoint(corner);
                    min = new Vector3(System.Math.Min(min.x, w.x), System.Math.Min(min.y, w.y), System.Math.Min(min.z, w.z));
                    max = new Vector3(System.Math.Max(max.x, w.x), System.Math.Max(max.y, w.y), System.Math.Max(max.z, w.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    /// <summary>3D text in the scene; it keeps its text.</summary>
    public class TextMesh : Component
    {
        public string text;
    }
}
