// Stand-in for the Unity engine (not Unity's code): a small 2D physics step. Every collider is an
// axis-aligned box of 1x1 scaled by localScale around transform.position; gravity, velocity,
// push-out along the shorter axis, and enter messages when two colliders start touching.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float rotation;
        public bool isKinematic;

        public void AddForce(Vector2 force)
        {
            // Adds force times the fixed step to velocity at once, as if the mass were 1; Unity's
            // AddForce divides by the body's mass and applies the force in the next physics step.
            velocity = velocity + force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal float Overlap(Collider2D other, int axis)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 sa = transform.localScale, sb = other.transform.localScale;
            float ca = axis == 0 ? a.x : a.y, cb = axis == 0 ? b.x : b.y;
            float ha = Math.Abs(axis == 0 ? sa.x : sa.y) / 2, hb = Math.Abs(axis == 0 ? sb.x : sb.y) / 2;
            return Math.Min(ca + ha, cb + hb) - Math.Max(ca - ha, cb - hb);
        }

        public bool IsTouching(Collider2D other)
        {
            return Overlap(other, 0) >= -0.001f && Overlap(other, 1) >= -0.001f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Colliders().Where(c => Math.Abs(point.x - c.transform.position.x) <= Math.Abs(c.transform.localScale.x) / 2
                && Math.Abs(point.y - c.transform.position.y) <= Math.Abs(c.transform.localScale.y) / 2).ToArray();
        }

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity.y -= 9.81f * dt;
                }
                body.transform.position = body.transform.position + (Vector3)body.velocity * dt;
            }
            List<Collider2D> all = Colliders().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                foreach (Collider2D mine in body.gameObject.GetComponents<Collider2D>().Where(c => c.enabled))
                {
                    foreach (Collider2D other in all.Where(o => o.gameObject != body.gameObject))
                    {
                        float ox = mine.Overlap(other, 0), oy = mine.Overlap(other, 1);
                        // Kinematic bodies are pushed out and stopped here as well, unlike Unity,
                        // where contacts do not move a kinematic body.
                        if (!mine.isTrigger && !other.isTrigger && ox > 0 && oy > 0)
                        {
                            Vector3 p = body.transform.position;
                            if (ox < oy)
                            {
                                p.x += p.x < other.transform.position.x ? -ox : ox;
                                body.velocity.x = 0;
                            }
                            else
                            {
                                p.y += p.y < other.transform.position.y ? -oy : oy;
                                body.velocity.y = 0;
                            }
                            body.transform.position = p;
                        }
                        if (mine.IsTouching(other) && now.Add((mine, other)) && !touching.Contains((mine, other)))
                        {
                            Enter(mine, other);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Enter(Collider2D a, Collider2D b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                foreach (Component c in self.gameObject.GetComponents<Component>())
                {
                    if (trigger)
                    {
                        Engine.Send(c, "OnTriggerEnter2D", other);
                    }
                    else
                    {
                        Engine.Send(c, "OnCollisionEnter2D", new Collision2D { collider = other });
                    }
                }
            }
        }
    }
}
