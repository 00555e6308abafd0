/*
 * An asset holding a list of named frames, each with a placement rectangle and a source size.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class TexturePackerFrame : ScriptableObject {
	[Serializable]
    public struct FrameData{
        public string name;
        public Rect spriteSourceSize;
        public Vector2 sourceSize;
    }

	public List<FrameData> frames;
}
