// Stand-in for the Unity engine: plain rigidbody motion under gravity and box-shaped collider/trigger contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); contacts.Clear(); }

        // Moves each body by its velocity (with gravity), sweeping its colliders' boxes along the move; a contact that
        // was not there last step raises OnTriggerEnter (either side a trigger) or OnCollisionEnter (a moving body
        // meeting a solid: it is stopped at the surface) on the body's behaviours.
        internal static void Step(float dt)
        {
            var all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var body = all.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                var t = rb.transform;
                Vector3 from = t.position;
                if (!rb.isKinematic)
                {
                    if (rb.useGravity) rb.velocity += gravity * dt;
                    t.position += rb.velocity * dt;
                }
                Vector3 move = t.position - from;
                var others = all.Where(c => body[c] != rb).ToList();
                foreach (var own in all.Where(c => body[c] == rb).ToList())
                    foreach (var other in others)
                    {
                        if (!own.enabled || !other.enabled) continue;
                        own.Box(out var oc, out var oh); other.Box(out var c, out var h);
                        var start = oc - move;
                        if (!Sweep(start, oc, c - h - oh, c + h + oh, out float at, out var normal)) continue;
                        bool trigger = own.isTrigger || other.isTrigger;
                        if (!trigger && rb.isKinematic) continue;
                        bool fresh = now.Add((own, other)) && !contacts.Contains((own, other));
                        if (trigger) { if (fresh) Send(rb, "OnTriggerEnter", other); continue; }
                        var center = start + move * at;
                        t.position = center - (oc - t.position);
                        move = Vector3.zero;
                        rb.velocity -= normal * Math.Min(0, Vector3.Dot(rb.velocity, normal));
                        var point = center - Vector3.Scale(normal, oh);
                        if (fresh) Send(rb, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
                    }
            }
            contacts = now;
        }

        static void Send(Rigidbody rb, string message, object arg)
        {
            foreach (var m in rb.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m.isActiveAndEnabled) m.Call(message, 1, arg);
        }

        // Segment p0->p1 against box [min,max]: entry fraction and the face normal (the nearest face when it starts inside).
        static bool Sweep(Vector3 p0, Vector3 p1, Vector3 min, Vector3 max, out float at, out Vector3 normal)
        {
            float t0 = 0, t1 = 1; normal = Vector3.zero; at = 0;
            Vector3 d = p1 - p0;
            for (int i = 0; i < 3; i++)
            {
                float p = Get(p0, i), dd = Get(d, i), lo = Get(min, i), hi = Get(max, i);
                if (Math.Abs(dd) < 1e-7f) { if (p < lo || p > hi) return false; continue; }
                float a = (lo - p) / dd, b = (hi - p) / dd;
                if (a > b) (a, b) = (b, a);
                if (a > t0) { t0 = a; normal = Axis(i, dd > 0 ? -1 : 1); }
                t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            at = t0;
            if (normal == Vector3.zero)
            {
                float best = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float p = Get(p0, i), lo = Get(min, i), hi = Get(max, i);
                    if (p - lo < best) { best = p - lo; normal = Axis(i, -1); }
                    if (hi - p < best) { best = hi - p; normal = Axis(i, 1); }
                }
            }
            return true;
        }
        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Axis(int i, float s) => new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        // Recorded only: the body is not turned.
        public void AddRelativeTorque(Vector3 torque) => angularVelocity += transform.rotation * torque * Time.deltaTime;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r; return null; }
        }
        internal virtual Vector3 Extents => Vector3.zero;
        // World-space box around the collider (rotation and scale applied).
        internal void Box(out Vector3 c, out Vector3 half)
        {
            c = transform.TransformPoint(center);
            var e = Vector3.Scale(Extents, transform.lossyScale); var r = transform.rotation;
            Vector3 a = r * new Vector3(e.x, 0, 0), b = r * new Vector3(0, e.y, 0), d = r * new Vector3(0, 0, e.z);
            half = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(d.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(d.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(d.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 Extents
        {
            get { var l = Math.Max(height / 2, radius); return new Vector3(direction == 0 ? l : radius, direction == 1 ? l : radius, direction == 2 ? l : radius); }
        }
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Transform transform => collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }
}
