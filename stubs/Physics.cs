// Stand-in for Unity's engine: rigidbodies that move by their velocity, colliders taken as spheres around
// their centres, trigger and collision messages, and OverlapSphere.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual float Radius => 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    /// <summary>Taken as the sphere around its position that reaches its largest half side.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override float Radius => Math.Max(size.x, Math.Max(size.y, size.z)) / 2f;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => touching.Clear();

        static Collider[] Colliders() =>
            Engine.ActiveObjects().SelectMany(go => go.components.OfType<Collider>()).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.Radius).ToArray();

        /// <summary>Moves every non-kinematic body by its velocity, then sends Enter, Stay and Exit messages
        /// (triggers when either collider is one, collisions otherwise) to both objects of each pair.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (GameObject go in Engine.ActiveObjects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                // Bodies move only by velocity times deltaTime, with no gravity, unlike Unity,
                // where a Rigidbody falls under gravity by default.
                if (body != null && !body.isKinematic) go.transform.position += body.velocity * deltaTime;
            }
            Collider[] all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (Engine.Root(a) == Engine.Root(b)) continue;
                    // A pair counts even if neither side has a Rigidbody, unlike Unity, which
                    // needs one on at least one side for these messages.
                    if (Vector3.Distance(a.transform.position, b.transform.position) <= a.Radius + b.Radius) now.Add((a, b));
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                // Collisions only ever get Enter; Unity also sends OnCollisionStay and
                // OnCollisionExit.
                if (!before.Contains((a, b))) Notify(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                else if (trigger) Notify(a, b, "OnTriggerStay");
            }
            foreach ((Collider a, Collider b) in before)
            {
                if (!now.Contains((a, b)) && a != null && b != null && (a.isTrigger || b.isTrigger)
                    && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Notify(a, b, "OnTriggerExit");
            }
        }

        static void Notify(Collider a, Collider b, string message)
        {
            Deliver(a.gameObject, message, b);
            Deliver(b.gameObject, message, a);
        }

        static void Deliver(GameObject go, string message, Collider other)
        {
            object argument = message == "OnCollisionEnter"
                ? new Collision { gameObject = other.gameObject }
                : other;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(b, message, argument);
        }
    }
}
