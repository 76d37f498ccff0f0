// Stand-in for the Unity engine: plain physics. Every collider is an axis-aligned box (a sphere or a
// capsule by its bounds); bodies fall, move and stop on colliders that have no rigidbody, and
// trigger and collision messages are sent as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are reduced to axis-aligned boxes, given by a world center and extents. The
    /// queries filter the active colliders by layer mask and test them against a sphere, box or
    /// ray. Step moves each dynamic body, pushes it out of boxes that have no rigidbody, and keeps
    /// the touching pairs in pairs so the next step can tell which ones ended.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Vector3 extents => Vector3.zero;
        /// <summary>
        /// Center and extents ignore the transform's scale, and the box never turns with the
        /// rotation, unlike Unity, where colliders scale and rotate with their transform.
        /// </summary>
        internal Vector3 worldCenter => transform.position + transform.rotation * center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 extents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 extents => Vector3.one * radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 extents => new Vector3(radius, Mathf.Max(height / 2, radius), radius);
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The position changes at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
        public Transform transform => (collider.attachedRigidbody ?? (Component)collider).transform;
    }

    public struct LayerMask
    {
        static string[] layers;
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };

        // Layer names as ProjectSettings/TagManager.asset lists them.
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                List<string> names = new List<string>();
                bool inList = false;
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
                {
                    if (inList && line.StartsWith("  - "))
                    {
                        names.Add(line.Substring(4).Trim());
                    }
                    else
                    {
                        inList = line.Trim() == "layers:";
                    }
                }
                layers = names.ToArray();
            }
            return Array.IndexOf(layers, layerName);
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const int AllLayers = ~0;
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        // Pairs that touched in the last step; true for a trigger pair.
        internal static readonly Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, c => InMask(c, layerMask, QueryTriggerInteraction.UseGlobal), out hitInfo);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Array.Exists(Colliders(), c => InMask(c, layerMask, queryTriggerInteraction) && SphereTouches(c, position, radius));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Array.FindAll(Colliders(), c => InMask(c, layerMask, QueryTriggerInteraction.UseGlobal) && SphereTouches(c, position, radius));
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            // The orientation argument is ignored and both boxes stay axis-aligned, unlike Unity,
            // which turns the query box by it.
            return Array.FindAll(Colliders(), c => InMask(c, layerMask, QueryTriggerInteraction.UseGlobal) && Overlaps(c.worldCenter, c.extents, center, halfExtents, 0));
        }

        static Collider[] Colliders() => Engine.Live<Collider>().FindAll(c => c.gameObject.activeInHierarchy).ToArray();

        static bool InMask(Collider c, int mask, QueryTriggerInteraction query)
        {
            return (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore);
        }

        static bool SphereTouches(Collider c, Vector3 position, float radius)
        {
            Vector3 lo = c.worldCenter - c.extents, hi = c.worldCenter + c.extents;
            Vector3 nearest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
            return (nearest - position).sqrMagnitude <= radius * radius;
        }

        static bool Overlaps(Vector3 ca, Vector3 ea, Vector3 cb, Vector3 eb, float tolerance)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ca[i] - cb[i]) > ea[i] + eb[i] + tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        // The nearest collider along the ray; one that holds the ray's origin is not hit.
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, Predicate<Collider> accepts, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider c in Colliders())
            {
                if (!accepts(c))
                {
                    continue;
                }
                Vector3 lo = c.worldCenter - c.extents, hi = c.worldCenter + c.extents;
                float enter = 0, exit = nearest;
                int axis = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        if (origin[i] < lo[i] || origin[i] > hi[i])
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (axis >= 0 && enter <= exit)
                {
                    Vector3 normal = Vector3.zero;
                    normal[axis] = -Math.Sign(dir[axis]);
                    hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, collider = c };
                    nearest = enter;
                }
            }
            return hitInfo.collider != null;
        }

        // One physics step: bodies move by gravity and velocity and stop on colliders that have no
        // rigidbody; then the trigger and collision messages.
        internal static void Step()
        {
            Collider[] colliders = Colliders();
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
            {
                if (body.isKinematic || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * Time.fixedDeltaTime;
                }
                body.position += body.velocity * Time.fixedDeltaTime;
                foreach (Collider own in Array.FindAll(colliders, c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    // Only colliders without a rigidbody stop a body, so two bodies pass through
                    // each other, and a stop clears the whole velocity, unlike Unity, which
                    // resolves body against body and keeps sliding motion.
                    foreach (Collider other in Array.FindAll(colliders, c => !c.isTrigger && c.attachedRigidbody == null))
                    {
                        Vector3 push = Vector3.zero;
                        Vector3 gap = own.worldCenter - other.worldCenter;
                        float least = float.MaxValue;
                        for (int i = 0; i < 3; i++)
                        {
                            float depth = own.extents[i] + other.extents[i] - Math.Abs(gap[i]);
                            if (depth <= 0)
                            {
                                least = 0;
                                break;
                            }
                            if (depth < least)
                            {
                                least = depth;
                                push = Vector3.zero;
                                push[i] = gap[i] < 0 ? -depth : depth;
                            }
                        }
                        if (least > 0)
                        {
                            body.position += push;
                            body.velocity = Vector3.zero;
                        }
                    }
                }
            }
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if ((ra == null && rb == null) || ra == rb || !(trigger || moving) || !Overlaps(a.worldCenter, a.extents, b.worldCenter, b.extents, trigger ? 0 : 0.01f))
                    {
                        continue;
                    }
                    now[(a, b)] = trigger;
                    // No OnTriggerEnter is sent when a trigger pair first overlaps, and solid
                    // pairs get only OnCollisionEnter, never OnCollisionStay or OnCollisionExit,
                    // unlike Unity, which sends all of these.
                    if (trigger)
                    {
                        a.gameObject.SendMessage("OnTriggerStay", b);
                        b.gameObject.SendMessage("OnTriggerStay", a);
                    }
                    else if (!pairs.ContainsKey((a, b)))
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            foreach (var pair in pairs)
            {
                if (pair.Value && !now.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2)
                {
                    pair.Key.Item1.gameObject.SendMessage("OnTriggerExit", pair.Key.Item2);
                    pair.Key.Item2.gameObject.SendMessage("OnTriggerExit", pair.Key.Item1);
                }
            }
            pairs.Clear();
            foreach (var pair in now)
            {
                pairs.Add(pair.Key, pair.Value);
            }
        }
    }
}
