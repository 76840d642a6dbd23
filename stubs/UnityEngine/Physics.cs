// Stand-in for the Unity engine: physics (rigidbodies, box colliders, contact messages from box overlaps).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic,
        ContinuousSpeculative
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public CollisionDetectionMode collisionDetectionMode;
        internal float fallSpeed;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }
    }

    public class Collider : Component
    {
        static Collider()
        {
            PhysicsWorld.Install();
        }

        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                WorldBox(out min, out max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var local = center + new Vector3(
                    ((i & 1) == 0 ? -0.5f : 0.5f) * size.x,
                    ((i & 2) == 0 ? -0.5f : 0.5f) * size.y,
                    ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
                var p = transform.TransformPoint(local);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; private set; }

        /// <summary>
        /// Gives the collider's own object. Unity gives the attached rigidbody's object when the
        /// collider has one.
        /// </summary>
        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    internal static class PhysicsWorld
    {
        private const float Gravity = -9.81f;
        private static bool installed;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Install()
        {
            if (!installed)
            {
                installed = true;
                Host.AfterFixedUpdate += Step;
            }
        }

        private static void Step()
        {
            var bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (var body in bodies)
            {
                if (!body.isKinematic)
                {
                    // Colliders never stop or separate falling bodies here. A new overlap only
                    // sends an enter message, and no Stay or Exit messages are sent, whereas Unity
                    // resolves contacts and sends both.
                    body.fallSpeed += Gravity * Time.fixedDeltaTime;
                    body.transform.position += new Vector3(0, body.fallSpeed * Time.fixedDeltaTime, 0);
                }
            }
            var colliders = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy)
                {
                    colliders.Add(c);
                }
            }
            int n = colliders.Count;
            var owners = new Rigidbody[n];
            var mins = new Vector3[n];
            var maxs = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                owners[i] = colliders[i].attachedRigidbody;
                colliders[i].WorldBox(out mins[i], out maxs[i]);
            }
            var now = new HashSet<(Collider, Collider)>();
            var fresh = new List<int[]>();
            for (int i = 0; i < n; i++)
            {
                if (owners[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < n; j++)
                {
                    if (j == i || owners[j] == owners[i] || (owners[j] != null && j < i) || !Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        continue;
                    }
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair) && !touching.Contains((colliders[j], colliders[i])))
                    {
                        fresh.Add(new[] { i, j });
                    }
                }
            }
            touching = now;
            foreach (var p in fresh)
            {
                Collider a = colliders[p[0]], b = colliders[p[1]];
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    owners[p[0]].gameObject.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
                    var target = owners[p[1]] != null ? owners[p[1]].gameObject : b.gameObject;
                    target.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }
    }
}
