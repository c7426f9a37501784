// Stand-in for Unity's 2D physics: trigger overlaps of box and edge colliders, Rigidbody2D moves, BoxCastAll.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2? pendingMove;
        public Vector2 velocity { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>Applied at the next physics step.</summary>
        public void MovePosition(Vector2 target) { pendingMove = target; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }

        // The shape in world space: a box (min, max) or a polyline.
        internal virtual bool Box(out Vector2 min, out Vector2 max) { min = max = Vector2.zero; return false; }
        internal virtual Vector2[] Polyline() { return new Vector2[0]; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }

        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            var scale = transform.localScale;
            var half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            // The absolute scale is used, so a negative scale does not mirror the offset. In Unity
            // a negative scale flips the offset to the other side.
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * Math.Abs(scale.x), offset.y * Math.Abs(scale.y));
            min = center - half;
            max = center + half;
            return true;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] linePoints = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public Vector2[] points { get { return (Vector2[])linePoints.Clone(); } set { linePoints = (Vector2[])value.Clone(); } }

        public bool SetPoints(List<Vector2> newPoints)
        {
            if (newPoints.Count < 2) return false;
            linePoints = newPoints.ToArray();
            return true;
        }

        internal override Vector2[] Polyline()
        {
            Vector2 origin = transform.position;
            return linePoints.Select(p => origin + p).ToArray();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>()
                .Where(c => c.enabled && !c.destroyed).ToList();
        }

        /// <summary>A zero direction makes this an overlap test of the box at origin.</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            var half = new Vector2(size.x / 2, size.y / 2);
            // The angle and direction are ignored for any value, so this is always an overlap test
            // of an axis-aligned box at origin. Unity sweeps the rotated box along direction.
            return Colliders().Where(c => Overlap(c, origin - half, origin + half)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        internal static void Simulate()
        {
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
            {
                if (body.pendingMove.HasValue) body.position = body.pendingMove.Value;
                body.pendingMove = null;
                // Velocity moves the body at a constant rate with no gravity, drag or mass, unlike
                // Unity's dynamic bodies.
                body.position = body.position + body.velocity * Time.fixedDeltaTime;
            }

            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Pairs where neither collider is a trigger are skipped. Solid colliders never
                    // block each other, and OnCollisionEnter2D and the other collision messages
                    // are never sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Notify(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Notify(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider2D receiver, Collider2D other, string message)
        {
            if (receiver.destroyed || !receiver.gameObject.activeInHierarchy) return;
            foreach (var b in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Engine.Send(b, message, other);
        }

        static bool Overlap(Collider2D c, Vector2 min, Vector2 max)
        {
            if (c.Box(out var cmin, out var cmax)) return cmin.x <= max.x && min.x <= cmax.x && cmin.y <= max.y && min.y <= cmax.y;
            var line = c.Polyline();
            for (int i = 0; i + 1 < line.Length; i++) if (SegmentHitsBox(line[i], line[i + 1], min, max)) return true;
            return false;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.Box(out var min, out var max)) return Overlap(b, min, max);
            if (b.Box(out min, out max)) return Overlap(a, min, max);
            var p = a.Polyline();
            var q = b.Polyline();
            for (int i = 0; i + 1 < p.Length; i++)
                for (int j = 0; j + 1 < q.Length; j++)
                    if (SegmentsCross(p[i], p[i + 1], q[j], q[j + 1])) return true;
            return false;
        }

        // Liang-Barsky clipping of the segment against the box.
        static bool SegmentHitsBox(Vector2 p, Vector2 q, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = 1;
            float dx = q.x - p.x, dy = q.y - p.y;
            float[] pv = { -dx, dx, -dy, dy };
            float[] qv = { p.x - min.x, max.x - p.x, p.y - min.y, max.y - p.y };
            for (int i = 0; i < 4; i++)
            {
                if (pv[i] == 0) { if (qv[i] < 0) return false; continue; }
                float t = qv[i] / pv[i];
                if (pv[i] < 0) t0 = Math.Max(t0, t); else t1 = Math.Min(t1, t);
                if (t0 > t1) return false;
            }
            return true;
        }

        static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

        static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return d1 * d2 <= 0 && d3 * d4 <= 0;
        }

        internal static void Reset() { touching = new HashSet<(Collider2D, Collider2D)>(); }
    }
}
