// Stand-in for Unity's Rect (engine, not rebuilt): a 2D rectangle by position and size, as the scripts and RectTransform use it.
using System;

namespace UnityEngine
{
    /// <summary>A rectangle given by x, y (its minimum corner), width and height.</summary>
    [Serializable]
    public struct Rect
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_XMin; } }
        public float y { get { return m_YMin; } }
        public float width { get { return m_Width; } }
        public float height { get { return m_Height; } }

        public Vector2 position
        {
            get { return new Vector2(m_XMin, m_YMin); }
        }

        public Vector2 size
        {
            get { return new Vector2(m_Width, m_Height); }
        }

        public Vector2 center
        {
            get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
        }
    }
}
