// Stand-in for the game engine: plain 2D physics (bodies under gravity, circle/box overlaps, trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    /// <summary>Moves by its velocity under gravity each fixed step and turns by angularVelocity (degrees/s) about z. No collision response.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool simulated = true;
        public PhysicsMaterial2D sharedMaterial;
        bool hasMove, hasTurn;
        Vector2 movePos;
        float turnTo;

        /// <summary>
        /// This is always the transform's position and ignores collider offsets. Unity derives the
        /// centre of mass from the attached colliders, so AddForceAtPosition can add torque here
        /// where Unity would add none, for example with a collider offset from the pivot.
        /// </summary>
        public Vector2 worldCenterOfMass { get { return transform.position; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once, scaled by fixedDeltaTime in Force mode: force 10, mass 2
            // and step 0.02 add 0.1. Unity accumulates a Force and applies it in the next
            // simulation step, so velocity read straight after the call is still the old value
            // there.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        /// <summary>As the engine: angularVelocity (degrees/s) changes by torque / inertia in radians (times the step for a force).</summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque / inertia * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        /// <summary>A disc's m r^2 / 2, r from the body's circle collider (1 without one).</summary>
        public float inertia
        {
            // Uses the collider's unscaled radius and ignores box colliders, while Unity computes
            // inertia from all attached colliders at their scaled size.
            get { CircleCollider2D c = GetComponent<CircleCollider2D>(); float r = c is null ? 1f : c.radius; return mass * r * r / 2f; }
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            Vector2 r = position - worldCenterOfMass;
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        /// <summary>Moves the body there in the next physics step.</summary>
        public void MovePosition(Vector2 position) { movePos = position; hasMove = true; }

        public void MoveRotation(float angle) { turnTo = angle; hasTurn = true; }

        internal bool Live { get { return !destroyed && simulated && gameObject.InScene && gameObject.activeInHierarchy; } }

        internal void Integrate(float dt)
        {
            Transform t = transform;
            Vector3 p = t.position;
            if (hasMove) { t.position = new Vector3(movePos.x, movePos.y, p.z); hasMove = false; }
            else
            {
                velocity += Physics2D.gravity * (gravityScale * dt);
                t.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            }
            if (hasTurn) { t.rotation = Quaternion.Euler(0f, 0f, turnTo); hasTurn = false; }
            else if (angularVelocity != 0f) t.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * t.rotation;
        }
    }

    internal struct Shape2D
    {
        public Vector2 center, half;
        public float radius, angle;   // angle in radians
        public bool box;

        public Vector2 ToLocal(Vector2 p) { return Physics2D.Rotate(p - center, -angle); }

        public Vector2 ClosestPoint(Vector2 p)
        {
            if (!box)
            {
                Vector2 d = p - center;
                return d.magnitude <= radius ? p : center + d.normalized * radius;
            }
            Vector2 l = ToLocal(p);
            var q = new Vector2(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y));
            return center + Physics2D.Rotate(q, angle);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentT)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (!(rb is null)) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = Shape;
                if (!s.box) return new Bounds(s.center, new Vector3(2 * s.radius, 2 * s.radius, 0));
                float c = Math.Abs(Mathf.Cos(s.angle)), n = Math.Abs(Mathf.Sin(s.angle));
                return new Bounds(s.center, new Vector3(2 * (c * s.half.x + n * s.half.y), 2 * (n * s.half.x + c * s.half.y), 0));
            }
        }

        internal abstract Shape2D Shape { get; }

        internal Shape2D BaseShape(out Vector3 scale)
        {
            Transform t = transform;
            scale = t.lossyScale;
            float angle = t.eulerAngles.z * Mathf.Deg2Rad;
            Vector2 off = Physics2D.Rotate(new Vector2(offset.x * scale.x, offset.y * scale.y), angle);
            return new Shape2D { center = (Vector2)t.position + off, angle = angle };
        }

        /// <summary>Takes part in physics: alive, active, enabled, and its body (if any) simulated.</summary>
        internal bool Participates
        {
            get
            {
                if (destroyed || !enabled || !gameObject.InScene || !gameObject.activeInHierarchy) return false;
                Rigidbody2D rb = attachedRigidbody;
                return rb is null || rb.simulated;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D Shape
        {
            get
            {
                Shape2D s = BaseShape(out Vector3 scale);
                s.radius = radius * Math.Abs(scale.x);
                return s;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape2D Shape
        {
            get
            {
                Shape2D s = BaseShape(out Vector3 scale);
                s.box = true;
                s.half = new Vector2(size.x * Math.Abs(scale.x) / 2f, size.y * Math.Abs(scale.y) / 2f);
                return s;
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        /// <summary>The other collider.</summary>
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public static implicit operator bool(RaycastHit2D hit) { return !(hit.collider is null); }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

        internal static void Reset()
        {
            contacts.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        internal static Vector2 Rotate(Vector2 v, float rad)
        {
            float c = (float)Math.Cos(rad), s = (float)Math.Sin(rad);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (Component c in Engine.components)
                if (c is Collider2D col && col.Participates) list.Add(col);
            return list;
        }

        /// <summary>One fixed step: move bodies, then compare overlaps with the step before and send the messages.</summary>
        internal static void Step(float dt)
        {
            foreach (Component c in Engine.components.ToArray())
                if (c is Rigidbody2D rb && rb.Live) rb.Integrate(dt);

            List<Collider2D> cols = LiveColliders();
            var shapes = cols.ConvertAll(c => c.Shape);
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (bodies[i] is null && bodies[j] is null) continue;
                    if (!(bodies[i] is null) && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (Overlap(shapes[i], shapes[j])) now[Key(cols[i], cols[j])] = new[] { cols[i], cols[j] };
                }

            foreach (KeyValuePair<long, Collider2D[]> old in contacts)
                if (!now.ContainsKey(old.Key) && old.Value[0].Participates && old.Value[1].Participates)
                    Notify(old.Value[0], old.Value[1], "Exit");
            Dictionary<long, Collider2D[]> before = contacts;
            contacts = now;
            foreach (KeyValuePair<long, Collider2D[]> pair in now)
            {
                if (!before.ContainsKey(pair.Key)) Notify(pair.Value[0], pair.Value[1], "Enter");
                Notify(pair.Value[0], pair.Value[1], "Stay");
            }
        }

        static long Key(Collider2D a, Collider2D b) { return ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id); }

        static void Notify(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // Trigger pairs get only Enter and Exit, while Unity also sends OnTriggerStay2D on
            // each step while they overlap.
            if (trigger && phase == "Stay") return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(a, b, message, trigger);
            Deliver(b, a, message, trigger);
        }

        /// <summary>Sends to the scripts on the collider's object (and on its body's object, if that is another one).</summary>
        static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision2D(other);
            GameObject g = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            foreach (GameObject target in rb is null || rb.gameObject == g ? new[] { g } : new[] { g, rb.gameObject })
                foreach (Component c in target.components.ToArray())
                    if (c is MonoBehaviour && c.awoken && !c.destroyed && target.activeInHierarchy) Engine.Send(c, message, arg);
        }

        internal static bool Overlap(Shape2D a, Shape2D b)
        {
            if (!a.box && !b.box) return (a.center - b.center).magnitude < a.radius + b.radius;
            if (a.box && !b.box) { Shape2D t = a; a = b; b = t; }
            if (!a.box)
            {
                Vector2 l = b.ToLocal(a.center);
                var q = new Vector2(Mathf.Clamp(l.x, -b.half.x, b.half.x), Mathf.Clamp(l.y, -b.half.y, b.half.y));
                return (l - q).magnitude < a.radius;
            }
            Vector2 d = b.center - a.center;
            foreach (float angle in new[] { a.angle, a.angle + Mathf.PI / 2, b.angle, b.angle + Mathf.PI / 2 })
            {
                var n = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                if (Math.Abs(Vector2.Dot(d, n)) >= Extent(a, n) + Extent(b, n)) return false;
            }
            return true;
        }

        static float Extent(Shape2D s, Vector2 n)
        {
            Vector2 ax = Rotate(Vector2.right, s.angle), ay = Rotate(Vector2.up, s.angle);
            return Math.Abs(s.half.x * Vector2.Dot(ax, n)) + Math.Abs(s.half.y * Vector2.Dot(ay, n));
        }

        /// <summary>Sweeps a circle from origin along direction; the first collider (creation order) of the layer mask it
        /// overlaps, with point = the nearest point on that collider. At distance 0 it is an overlap test.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            List<Collider2D> cols = LiveColliders();
            Vector2 dir = direction.normalized;
            // Probes sit about half a radius apart, at least 0.01, with at most 10000 steps. The
            // reported distance is therefore a multiple of that step, and a collider thinner than
            // the gap between probes can be passed over. Unity's CircleCast solves for the exact
            // hit distance and returns the nearest hit.
            int steps = distance > 0f ? Math.Min(10000, (int)Math.Ceiling(distance / Math.Max(radius * 0.5f, 0.01f))) : 0;
            for (int k = 0; k <= steps; k++)
            {
                float along = steps == 0 ? 0f : distance * k / steps;
                var probe = new Shape2D { center = origin + dir * along, radius = radius };
                foreach (Collider2D c in cols)
                {
                    if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                    Shape2D s = c.Shape;
                    if (Overlap(probe, s)) return new RaycastHit2D { collider = c, point = s.ClosestPoint(probe.center), distance = along };
                }
            }
            return default(RaycastHit2D);
        }
    }
}
