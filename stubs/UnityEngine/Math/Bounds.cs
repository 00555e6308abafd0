// Stand-in for Unity's Bounds (engine, not rebuilt): an axis-aligned box by centre and size, as renderer and collider bounds give it.
using System;

namespace UnityEngine
{
    /// <summary>An axis-aligned box kept as centre and half-size (extents).</summary>
    [Serializable]
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } }

        public Vector3 size { get { return m_Extents * 2f; } }
    }
}
