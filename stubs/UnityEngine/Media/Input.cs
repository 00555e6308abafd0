// Stand-in for Unity's Input (engine, not rebuilt): the host sets the mouse and keys through the stand-in's
// own API (SetMousePosition, SetMouseButton, SetKey); presses and releases show for one frame, until the
// core's Host calls Input.NextFrame at the end of the frame. No finger is ever down: touchCount is 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; }
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        /// <summary>Input manager sensitivity of the "Mouse X" and "Mouse Y" axes.</summary>
        private const float MouseAxisSensitivity = 0.1f;

        private static Vector3 s_MousePosition;
        private static Vector3 s_LastFrameMousePosition;
        private static readonly bool[] s_ButtonHeld = new bool[3];
        private static readonly bool[] s_ButtonDown = new bool[3];
        private static readonly bool[] s_ButtonUp = new bool[3];
        private static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool multiTouchEnabled = true;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < s_ButtonDown.Length && s_ButtonDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < s_ButtonUp.Length && s_ButtonUp[button];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeysUp.Contains(key);
        }

        public static int touchCount
        {
            get { return s_Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        /// <summary>"Mouse X" / "Mouse Y": this frame's pointer movement in pixels times 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            Vector2 delta = s_MousePosition - s_LastFrameMousePosition;
            if (axisName == "Mouse X")
            {
                return delta.x * MouseAxisSensitivity;
            }
            if (axisName == "Mouse Y")
            {
                return delta.y * MouseAxisSensitivity;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        // ---- Host API (the stand-in's own) ----

        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        /// <summary>Presses (down = true) or releases a mouse button; the change shows as Down/Up for one frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (button < 0 || button >= s_ButtonHeld.Length || s_ButtonHeld[button] == down)
            {
                return;
            }
            s_ButtonHeld[button] = down;
            if (down)
            {
                s_ButtonDown[button] = true;
            }
            else
            {
                s_ButtonUp[button] = true;
            }
        }

        /// <summary>Presses or releases a key; a release shows as Up for one frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_KeysHeld.Add(key);
            }
            else if (s_KeysHeld.Remove(key))
            {
                s_KeysUp.Add(key);
            }
        }

        /// <summary>Called by the core's Host at the end of every frame: one-frame presses and releases end.</summary>
        internal static void NextFrame()
        {
            Array.Clear(s_ButtonDown, 0, s_ButtonDown.Length);
            Array.Clear(s_ButtonUp, 0, s_ButtonUp.Length);
            s_KeysUp.Clear();
            s_LastFrameMousePosition = s_MousePosition;
        }

        /// <summary>Host API: nothing pressed, pointer at the origin (for a new world).</summary>
        internal static void Reset()
        {
            Array.Clear(s_ButtonHeld, 0, s_ButtonHeld.Length);
            s_KeysHeld.Clear();
            s_MousePosition = Vector3.zero;
            NextFrame();
        }
    }
}
