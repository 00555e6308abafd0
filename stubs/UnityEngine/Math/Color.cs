// Stand-in for Unity's Color (engine, not rebuilt): an RGBA colour of floats 0..1 with the named colours the scripts use.
using System;

namespace UnityEngine
{
    /// <summary>An RGBA colour, each component a float (normally 0..1); public fields, mutable.</summary>
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
    }
}
