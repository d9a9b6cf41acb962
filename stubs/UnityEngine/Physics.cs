// Plain stand-in for Unity's 3D physics: a non-kinematic Rigidbody moves by its velocity each
// fixed step (no gravity, no contact forces); BoxColliders are axis-aligned world boxes (rotation
// ignored) whose overlaps send OnTrigger*/OnCollision* when one side has a Rigidbody; raycasts
// test those boxes. Wheels and joints only hold their values. Layers and LayerMask live here too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How Rigidbody.AddForce applies a force.</summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>Axes a Rigidbody may not move or turn on; the position ones are honoured.</summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>A body moved by its velocity each physics step unless kinematic.</summary>
    public class Rigidbody : Component
    {
        [SerializeField]
        private float massValue = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        [field: SerializeField]
        public Vector3 centerOfMass { get; set; }
        [field: SerializeField]
        public RigidbodyConstraints constraints { get; set; }
        [field: SerializeField]
        public bool isKinematic { get; set; }
        [field: SerializeField]
        public bool useGravity { get; set; } = true;

        public float mass
        {
            get { return massValue; }
            set { massValue = value <= 0f ? 1e-7f : value; }
        }

        /// <summary>Force and Acceleration act over the current step; Impulse and VelocityChange at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once in this stub for every mode, unlike Unity, which collects
            // forces and changes velocity only in the next physics step.
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force * (Time.fixedDeltaTime / massValue);
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / massValue;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }
    }

    /// <summary>Base of colliders; only BoxCollider has a shape here.</summary>
    public class Collider : Component
    {
        [SerializeField]
        private bool enabledValue = true;
        [SerializeField]
        private bool isTriggerValue;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger
        {
            get { return isTriggerValue; }
            set { isTriggerValue = value; }
        }

        /// <summary>The world box; empty at the object's position for shapes not simulated.</summary>
        public virtual Bounds bounds
        {
            // Unity gives sphere, capsule, mesh and wheel colliders the world bounds of their real
            // shape; this stub gives them an empty box.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>The Rigidbody on this object or the nearest parent holding one.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRef)
                {
                    Rigidbody body = t.gameObjectRef.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live
        {
            get { return !isDestroyed && enabledValue && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>An axis-aligned box from center and size, scaled by the object's lossy scale.</summary>
    public class BoxCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }
        [field: SerializeField]
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // Unity's bounds for a rotated box enclose the rotated box; here rotation never
                // widens them.
                Vector3 scale = transform.lossyScale;
                Vector3 s = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    /// <summary>Wheel friction settings; held only.</summary>
    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
    }

    /// <summary>Wheel suspension spring settings; held only.</summary>
    public struct JointSpring
    {
        public float damper;
    }

    /// <summary>Holds the wheel settings; nothing is simulated. GetWorldPose gives the transform's pose.</summary>
    public class WheelCollider : Collider
    {
        [field: SerializeField]
        public float brakeTorque { get; set; }
        [field: SerializeField]
        public float motorTorque { get; set; }
        public float rpm { get; set; }
        [field: SerializeField]
        public WheelFrictionCurve forwardFriction { get; set; }
        [field: SerializeField]
        public JointSpring suspensionSpring { get; set; }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    /// <summary>Joints hold their values; nothing is simulated.</summary>
    public class Joint : Component
    {
        [field: SerializeField]
        public Rigidbody connectedBody { get; set; }
        [field: SerializeField]
        public Vector3 connectedAnchor { get; set; }
    }

    /// <summary>Holds its values; nothing is simulated.</summary>
    public class FixedJoint : Joint
    {
    }

    /// <summary>Holds its values; nothing is simulated.</summary>
    public class HingeJoint : Joint
    {
    }

    /// <summary>What Physics.Raycast hit.</summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    /// <summary>The other side of a collision, as passed to OnCollisionEnter/Stay/Exit.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }

        public GameObject gameObject
        {
            get { return collider == null ? null : collider.gameObject; }
        }
    }

    /// <summary>The physics step, overlap messages and raycasts.</summary>
    public static class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void Reset()
        {
            touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        /// <summary>One fixed step: move the bodies, then send the overlap messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            EngineLoop.rigidbodies.RemoveAll(b => b.isDestroyed);
            EngineLoop.colliders.RemoveAll(c => c.isDestroyed);
            foreach (Rigidbody body in EngineLoop.rigidbodies)
            {
                if (body.isKinematic || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                // Only linear velocity moves the body: gravity is never added even when useGravity
                // is true, and angularVelocity never turns it, unlike Unity, which applies both to
                // a non-kinematic body.
                Vector3 v = body.velocity * dt;
                RigidbodyConstraints c = body.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0)
                {
                    v.x = 0f;
                }
                if ((c & RigidbodyConstraints.FreezePositionY) != 0)
                {
                    v.y = 0f;
                }
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0)
                {
                    v.z = 0f;
                }
                if (v != Vector3.zero)
                {
                    body.transform.position += v;
                }
            }
            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (Collider c in EngineLoop.colliders)
            {
                if (c is BoxCollider && c.Live)
                {
                    boxes.Add((BoxCollider)c);
                }
            }
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i];
                    BoxCollider b = boxes[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null)
                    {
                        continue;
                    }
                    if (a.bounds.Intersects(b.bounds))
                    {
                        now[PairKey(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                    }
                }
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now)
            {
                Send(pair.Value.Key, pair.Value.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in touching)
            {
                if (!now.ContainsKey(pair.Key) && pair.Value.Key.Live && pair.Value.Value.Live)
                {
                    Send(pair.Value.Key, pair.Value.Value, "Exit");
                }
            }
            touching.Clear();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now)
            {
                touching[pair.Key] = pair.Value;
            }
        }

        private static long PairKey(Collider a, Collider b)
        {
            int x = Math.Min(a.GetInstanceID(), b.GetInstanceID());
            int y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
            return ((long)x << 32) | (uint)y;
        }

        private static void Send(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            SendTo(a, b, phase, trigger);
            SendTo(b, a, phase, trigger);
        }

        /// <summary>Sends to the collider's object and, when different, to its Rigidbody's object.</summary>
        private static void SendTo(Collider self, Collider other, string phase, bool trigger)
        {
            if (self.isDestroyed || other.isDestroyed)
            {
                return;
            }
            object arg = trigger ? (object)other : new Collision { collider = other, rigidbody = other.attachedRigidbody };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Messages.SendToObject(self.gameObject, message, arg, true);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Messages.SendToObject(body.gameObject, message, arg, true);
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>Hits on enabled boxes of the masked layers, nearest first; a ray starting inside a box misses it.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return hits.ToArray();
            }
            EngineLoop.colliders.RemoveAll(c => c.isDestroyed);
            foreach (Collider c in EngineLoop.colliders)
            {
                // Only BoxColliders can be hit in this stub, unlike Unity, where raycasts test
                // every collider type.
                if (!(c is BoxCollider) || !c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (Slab(origin, dir, c.bounds, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = distance, point = origin + dir * distance });
                }
            }
            // Unity's RaycastAll does not promise any order; this stub always returns hits nearest
            // first.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        private static bool Slab(Vector3 o, Vector3 d, Bounds box, out float distance)
        {
            double tMin = double.NegativeInfinity;
            double tMax = double.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z };
            float[] dd = { d.x, d.y, d.z };
            float[] lo = { box.min.x, box.min.y, box.min.z };
            float[] hi = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-12)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                double t1 = (lo[i] - oo[i]) / dd[i];
                double t2 = (hi[i] - oo[i]) / dd[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            distance = (float)tMin;
            return tMax >= tMin && tMin >= 0.0;
        }
    }

    /// <summary>
    /// A set of layers. Unity's built-in layer names keep their numbers; any other name gets the
    /// next free number from 8 on its first use.
    /// </summary>
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        private int mask;

        static LayerMask()
        {
            Reset();
        }

        internal static void Reset()
        {
            layers.Clear();
            layers["Default"] = 0;
            layers["TransparentFX"] = 1;
            layers["Ignore Raycast"] = 2;
            layers["Water"] = 4;
            layers["UI"] = 5;
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { mask = intVal };
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int layer;
            // Unity returns -1 for a name not defined in the project's layer settings; this stub
            // gives it a new number instead.
            if (!layers.TryGetValue(layerName, out layer))
            {
                layer = 8;
                while (layers.ContainsValue(layer))
                {
                    layer++;
                }
                if (layer > 31)
                {
                    return -1;
                }
                layers[layerName] = layer;
            }
            return layer;
        }

        public static string LayerToName(int layer)
        {
            foreach (KeyValuePair<string, int> kv in layers)
            {
                if (kv.Value == layer)
                {
                    return kv.Key;
                }
            }
            return "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }
    }
}
