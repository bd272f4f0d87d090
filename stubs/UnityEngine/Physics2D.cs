// Stand-in for the Unity engine, written for this project from what its scripts call: not Unity's code.
// 2D physics with box colliders: bodies under gravity stop at every solid collider but their own, pushed out
// where they overlap least, and overlaps send their trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None = 0, FreezePosition = 3 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;

        // A force over one physics step of 0.02 s, on a body of mass 1.
        public void AddForce(Vector2 force) => velocity = velocity + force * 0.02f;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // The box in the world, around its object: a child's box turns with its parent, so a y-rotation of 180 mirrors it.
        internal (float[] min, float[] max) Bounds()
        {
            // Only the object's position and the box's size count here; the transform's scale and
            // rotation play no part, unlike Unity, where the box is scaled and turned with its
            // transform.
            Vector2 c = transform.position;
            return (new[] { c.x - size.x / 2, c.y - size.y / 2 }, new[] { c.x + size.x / 2, c.y + size.y / 2 });
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => (collider.attachedRigidbody ?? (Component)collider).gameObject;
        public Transform transform => gameObject.transform;
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;
        internal static HashSet<(Collider2D, Collider2D, bool trigger)> contacts = new HashSet<(Collider2D, Collider2D, bool)>();

        static bool Overlap(BoxCollider2D a, BoxCollider2D b, float depth = 0f) => Overlap(a.Bounds(), b.Bounds(), depth);

        static bool Overlap((float[] min, float[] max) a, (float[] min, float[] max) b, float depth)
        {
            for (int i = 0; i < 2; i++)
                if (Depth(a.min, a.max, b.min, b.max, i) <= depth) return false;
            return true;
        }

        static float Depth(float[] minA, float[] maxA, float[] minB, float[] maxB, int axis) => Math.Min(maxA[axis], maxB[axis]) - Math.Max(minA[axis], minB[axis]);

        internal static void Simulate(float dt)
        {
            var boxes = PlayerLoop.Live<BoxCollider2D>();
            var walls = boxes.Where(b => !b.isTrigger).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in PlayerLoop.Live<Rigidbody2D>())
            {
                if (body.constraints == RigidbodyConstraints2D.FreezePosition)
                {
                    body.velocity = Vector2.zero;
                    continue;
                }
                body.velocity.y += gravity * body.gravityScale * dt;
                var solid = boxes.Where(b => !b.isTrigger && b.attachedRigidbody == body).ToList();
                for (int axis = 0; axis < 2; axis++)
                {
                    float step = (axis == 0 ? body.velocity.x : body.velocity.y) * dt;
                    body.transform.position += axis == 0 ? new Vector3(step, 0, 0) : new Vector3(0, step, 0);
                    foreach (var box in solid)
                        foreach (var wall in walls.Except(solid))
                            if (step != 0 && Overlap(box, wall, 1e-4f))
                            {
                                // Out along the axis where the two overlap least, away from the wall's centre.
                                var (min, max) = box.Bounds();
                                var (wallMin, wallMax) = wall.Bounds();
                                int least = Depth(min, max, wallMin, wallMax, 0) < Depth(min, max, wallMin, wallMax, 1) ? 0 : 1;
                                float back = min[least] + max[least] >= wallMin[least] + wallMax[least] ? wallMax[least] - min[least] : wallMin[least] - max[least];
                                body.transform.position += least == 0 ? new Vector3(back, 0, 0) : new Vector3(0, back, 0);
                                if (least == 0) body.velocity.x = 0; else body.velocity.y = 0;
                                touching.Add((box, wall));
                            }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D, bool trigger)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    var bodyA = a.attachedRigidbody;
                    if (bodyA == b.attachedRigidbody) continue;
                    if (Overlap(a, b) || touching.Contains((a, b)) || touching.Contains((b, a)))
                        now.Add((a, b, a.isTrigger || b.isTrigger));
                }
            foreach (var (a, b, trigger) in now)
            {
                bool began = !contacts.Contains((a, b, trigger));
                if (trigger && began) Send(a, b, "OnTriggerEnter2D", b, a);
                if (!trigger) Send(a, b, began ? "OnCollisionEnter2D" : "OnCollisionStay2D", new Collision2D(b), new Collision2D(a));
            }
            // Only trigger pairs get an exit message in this stub, whereas Unity also sends
            // OnCollisionExit2D when a collision ends and OnTriggerStay2D on each step while a
            // trigger overlaps.
            foreach (var (a, b, trigger) in contacts.Except(now))
                if (trigger) Send(a, b, "OnTriggerExit2D", b, a);
            contacts = now;
        }

        // A message goes to the collider's object and to the object of the body that it belongs to.
        static void Send(Collider2D a, Collider2D b, string message, object toA, object toB)
        {
            foreach (var (self, arg) in new[] { (a, toA), (b, toB) })
            {
                var targets = new List<GameObject> { self.gameObject };
                var body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
                foreach (var go in targets)
                    if (go.activeInHierarchy)
                        foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
                            script.Call(message, arg);
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // A ray that hits nothing comes back with a null collider and a distance of
            // float.MaxValue, where Unity's empty hit has distance 0; distances here are counted
            // in lengths of the given direction, which Unity normalizes first.
            var hit = new RaycastHit2D { distance = float.MaxValue };
            var from = new[] { origin.x, origin.y };
            var along = new[] { direction.x, direction.y };
            foreach (var box in PlayerLoop.Live<BoxCollider2D>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                var (min, max) = box.Bounds();
                float enter = 0, exit = distance;
                for (int i = 0; i < 2; i++)
                {
                    if (along[i] == 0)
                    {
                        if (from[i] < min[i] || from[i] > max[i]) exit = -1;
                        continue;
                    }
                    float t1 = (min[i] - from[i]) / along[i], t2 = (max[i] - from[i]) / along[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < hit.distance) hit = new RaycastHit2D { collider = box, distance = enter };
            }
            return hit;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            // The angle is ignored and the area stays axis-aligned, unlike Unity, which turns the
            // box by that angle.
            var area = (new[] { point.x - size.x / 2, point.y - size.y / 2 }, new[] { point.x + size.x / 2, point.y + size.y / 2 });
            return PlayerLoop.Live<BoxCollider2D>().Where(b => Overlap(b.Bounds(), area, 0f)).ToArray<Collider2D>();
        }
    }
}
