// Stand-in for Unity's Input (engine, not rebuilt): the host sets the mouse, keys and touches through the
// stand-in's own API (SetMousePosition, SetMouseButton, SetKey, SetTouches); presses and releases show for
// one frame, until the core's Host calls Input.NextFrame at the end of the frame. Touches then move on:
// Began and Moved become Stationary, Ended and Canceled are removed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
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
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static List<Touch> s_Touches = new List<Touch>();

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

        /// <summary>
        /// "Mouse X" / "Mouse Y": this frame's pointer movement in pixels times 0.1 (the first touch's
        /// deltaPosition while a finger is down, as the engine's touch-to-mouse mapping does).
        /// </summary>
        public static float GetAxis(string axisName)
        {
            Vector2 delta = s_Touches.Count > 0 ? s_Touches[0].deltaPosition : (Vector2)(s_MousePosition - s_LastFrameMousePosition);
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

        /// <summary>Presses or releases a key; the change shows as Down/Up for one frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_KeysHeld.Add(key))
                {
                    s_KeysDown.Add(key);
                }
            }
            else if (s_KeysHeld.Remove(key))
            {
                s_KeysUp.Add(key);
            }
        }

        /// <summary>
        /// The touches of the coming frame (none = no finger down). A Moved touch given without
        /// deltaPosition gets the move from the same finger's last position.
        /// </summary>
        public static void SetTouches(params Touch[] touches)
        {
            List<Touch> next = new List<Touch>();
            foreach (Touch t in touches ?? new Touch[0])
            {
                Touch touch = t;
                if (touch.phase == TouchPhase.Moved && touch.deltaPosition.x == 0f && touch.deltaPosition.y == 0f)
                {
                    foreach (Touch old in s_Touches)
                    {
                        if (old.fingerId == touch.fingerId)
                        {
                            touch.deltaPosition = touch.position - old.position;
                        }
                    }
                }
                next.Add(touch);
            }
            s_Touches = next;
        }

        /// <summary>Called by the core's Host at the end of every frame: one-frame presses and releases end.</summary>
        internal static void NextFrame()
        {
            Array.Clear(s_ButtonDown, 0, s_ButtonDown.Length);
            Array.Clear(s_ButtonUp, 0, s_ButtonUp.Length);
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_LastFrameMousePosition = s_MousePosition;
            List<Touch> next = new List<Touch>();
            foreach (Touch t in s_Touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    continue;
                }
                Touch touch = t;
                touch.phase = TouchPhase.Stationary;
                touch.deltaPosition = Vector2.zero;
                next.Add(touch);
            }
            s_Touches = next;
        }

        /// <summary>Host API: nothing pressed, no touches, pointer at the origin (for a new world).</summary>
        internal static void Reset()
        {
            Array.Clear(s_ButtonHeld, 0, s_ButtonHeld.Length);
            s_KeysHeld.Clear();
            s_Touches = new List<Touch>();
            s_MousePosition = Vector3.zero;
            NextFrame();
        }
    }
}
