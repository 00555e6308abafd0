// Stand-in for Unity's 3D physics (engine, not rebuilt): Physics.Raycast against the enabled BoxCollider
// and CapsuleCollider components of active GameObjects, in world space through each
// collider's transform; trigger messages (OnTriggerEnter/Stay/Exit) for overlapping world boxes when one
// collider is a trigger and one side has a Rigidbody; Rigidbody velocity, forces and gravity. The host
// runs Physics.Simulate once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5
    }

    /// <summary>
    /// Only collider, point and transform are kept; Unity's RaycastHit also gives distance, normal
    /// and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Rigidbody : Component
    {
        private Vector3 m_PendingAcceleration;
        private Vector3 m_PendingVelocityChange;

        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>Applied at the next physics step (mass 1); a kinematic body ignores forces.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                m_PendingAcceleration += force;
            }
            else
            {
                m_PendingVelocityChange += force;
            }
        }

        internal void Step(float deltaTime)
        {
            Vector3 acceleration = m_PendingAcceleration;
            Vector3 change = m_PendingVelocityChange;
            m_PendingAcceleration = Vector3.zero;
            m_PendingVelocityChange = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                acceleration += Physics.Gravity;
            }
            velocity += change + acceleration * deltaTime;
            if (velocity != Vector3.zero)
            {
                transform.position += velocity * deltaTime;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>Distance along the (unit) ray to where it enters the shape; false if it misses or starts inside.</summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            return false;
        }

        /// <summary>World-space box around the shape: min and max corners.</summary>
        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal Rigidbody AttachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>Length in world units of the local unit axis at local point p.</summary>
        internal float AxisScale(Vector3 p, Vector3 axis)
        {
            return (transform.TransformPoint(p + axis) - transform.TransformPoint(p)).magnitude;
        }

        internal static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 c, float r, out float t)
        {
            t = 0f;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f)
            {
                return false;
            }
            float disc = b * b - cc;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            // The ray in local space keeps its parameter, since the transform is affine.
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float half = Math.Abs(size[axis]) * 0.5f;
                float lo = center[axis] - half;
                float hi = center[axis] + half;
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < lo || o[axis] > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o[axis]) / d[axis];
                float t2 = (hi - o[axis]) / d[axis];
                tEnter = Math.Max(tEnter, Math.Min(t1, t2));
                tExit = Math.Min(tExit, Math.Max(t1, t2));
            }
            if (float.IsNaN(tEnter) || float.IsNaN(tExit) || tExit < tEnter || tEnter < 0f)
            {
                return false;
            }
            distance = tEnter;
            return true;
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 half = size * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Physics.Grow(ref min, ref max, transform.TransformPoint(corner), 0f);
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>Local axis of the capsule's length: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;

        /// <summary>The two end points of the capsule's inner segment and its world radius.</summary>
        private void Segment(out Vector3 p1, out Vector3 p2, out float r)
        {
            Vector3 axis = direction == 0 ? Vector3.right : (direction == 2 ? Vector3.forward : Vector3.up);
            Vector3 side1 = direction == 0 ? Vector3.up : Vector3.right;
            Vector3 side2 = direction == 2 ? Vector3.up : Vector3.forward;
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = transform.TransformPoint(center + axis) - c;
            float axisScale = worldAxis.magnitude;
            r = Math.Abs(radius) * Math.Max(AxisScale(center, side1), AxisScale(center, side2));
            float half = Math.Max(Math.Abs(height) * axisScale * 0.5f - r, 0f);
            Vector3 unit = axisScale > 0f ? worldAxis / axisScale : Vector3.zero;
            p1 = c - unit * half;
            p2 = c + unit * half;
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            Vector3 p1, p2;
            float r;
            Segment(out p1, out p2, out r);
            Vector3 ba = p2 - p1;
            Vector3 oa = origin - p1;
            float baba = Vector3.Dot(ba, ba);
            // No hit from inside the capsule.
            float along = baba > 0f ? Math.Max(0f, Math.Min(1f, Vector3.Dot(oa, ba) / baba)) : 0f;
            if ((origin - (p1 + ba * along)).sqrMagnitude <= r * r)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            if (baba > 1e-12f)
            {
                float bard = Vector3.Dot(ba, direction);
                float baoa = Vector3.Dot(ba, oa);
                float rdoa = Vector3.Dot(direction, oa);
                float oaoa = Vector3.Dot(oa, oa);
                float a = baba - bard * bard;
                float b = baba * rdoa - baoa * bard;
                float c = baba * oaoa - baoa * baoa - r * r * baba;
                float h = b * b - a * c;
                if (a > 1e-12f && h >= 0f)
                {
                    float t = (-b - (float)Math.Sqrt(h)) / a;
                    float y = baoa + t * bard;
                    if (t >= 0f && y > 0f && y < baba)
                    {
                        best = t;
                    }
                }
            }
            float tc;
            if (RaySphere(origin, direction, p1, r, out tc) && tc < best)
            {
                best = tc;
            }
            if (RaySphere(origin, direction, p2, r, out tc) && tc < best)
            {
                best = tc;
            }
            if (float.IsInfinity(best))
            {
                return false;
            }
            distance = best;
            return true;
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 p1, p2;
            float r;
            Segment(out p1, out p2, out r);
            min = max = p1;
            Physics.Grow(ref min, ref max, p1, r);
            Physics.Grow(ref min, ref max, p2, r);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed here and cannot be changed, unlike Unity's settable Physics.gravity,
        /// which has the same default.
        /// </summary>
        internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        private static readonly Dictionary<long, Collider[]> s_Touching = new Dictionary<long, Collider[]>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo);
        }

        /// <summary>The nearest collider hit by the ray from origin along direction (any length).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            Collider bestCollider = null;
            foreach (Collider col in Object.FindObjectsOfType<Collider>())
            {
                float d;
                if (col.enabled && col.Intersect(origin, dir, out d) && d < best)
                {
                    best = d;
                    bestCollider = col;
                }
            }
            if (bestCollider == null)
            {
                return false;
            }
            hitInfo.collider = bestCollider;
            hitInfo.point = origin + dir * best;
            return true;
        }

        /// <summary>
        /// Host API, once a frame: moves the non-kinematic rigidbodies, then sends OnTriggerEnter, OnTriggerStay
        /// and OnTriggerExit (with the other collider) to both GameObjects of each pair whose world boxes
        /// overlap, when one is a trigger and one side has a Rigidbody. A pair whose collider was disabled,
        /// deactivated or destroyed is dropped without OnTriggerExit, as the engine does.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(deltaTime);
            }

            List<Collider> colliders = new List<Collider>();
            foreach (Collider col in Object.FindObjectsOfType<Collider>())
            {
                if (col.enabled)
                {
                    colliders.Add(col);
                }
            }
            int n = colliders.Count;
            Vector3[] mins = new Vector3[n];
            Vector3[] maxs = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                colliders[i].WorldBox(out mins[i], out maxs[i]);
                bodies[i] = colliders[i].AttachedRigidbody;
            }

            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || (bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j]))
                    {
                        continue;
                    }
                    // Overlap is tested on axis-aligned world boxes, not on the shapes, unlike
                    // Unity, which tests the actual shapes. A rotated box or a capsule therefore
                    // counts as touching wherever its box overlaps, even where the shapes
                    // themselves are apart.
                    if (!Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        continue;
                    }
                    now[Key(a, b)] = new Collider[] { a, b };
                }
            }

            List<KeyValuePair<string, Collider[]>> messages = new List<KeyValuePair<string, Collider[]>>();
            foreach (KeyValuePair<long, Collider[]> pair in now)
            {
                messages.Add(new KeyValuePair<string, Collider[]>(s_Touching.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value));
            }
            foreach (KeyValuePair<long, Collider[]> pair in s_Touching)
            {
                if (!now.ContainsKey(pair.Key) && StillThere(pair.Value[0]) && StillThere(pair.Value[1]))
                {
                    messages.Add(new KeyValuePair<string, Collider[]>("OnTriggerExit", pair.Value));
                }
            }
            s_Touching.Clear();
            foreach (KeyValuePair<long, Collider[]> pair in now)
            {
                s_Touching[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Collider[]> message in messages)
            {
                Send(message.Value[0], message.Key, message.Value[1]);
                Send(message.Value[1], message.Key, message.Value[0]);
            }
        }

        /// <summary>Host API: forgets the touching pairs (for a new world).</summary>
        internal static void Reset()
        {
            s_Touching.Clear();
        }

        private static void Send(Collider to, string message, Collider other)
        {
            if (!StillThere(to) || !StillThere(other))
            {
                return;
            }
            to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = to.AttachedRigidbody;
            if (body != null && body.gameObject != to.gameObject)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static bool StillThere(Collider col)
        {
            return col != null && col.enabled && col.gameObject.activeInHierarchy;
        }

        private static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID();
            long y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        private static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
        {
            return minA.x <= maxB.x && maxA.x >= minB.x
                && minA.y <= maxB.y && maxA.y >= minB.y
                && minA.z <= maxB.z && maxA.z >= minB.z;
        }

        internal static void Grow(ref Vector3 min, ref Vector3 max, Vector3 p, float r)
        {
            min = new Vector3(Math.Min(min.x, p.x - r), Math.Min(min.y, p.y - r), Math.Min(min.z, p.z - r));
            max = new Vector3(Math.Max(max.x, p.x + r), Math.Max(max.y, p.y + r), Math.Max(max.z, p.z + r));
        }
    }
}
