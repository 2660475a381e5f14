// Stand-in for the engine's physics (UnityEngine.Physics, Collider, BoxCollider, Rigidbody,
// ForceMode, RaycastHit, LayerMask): ray casts against oriented boxes, plain velocity integration
// and trigger-enter checks run by EngineHost each physics step. There are no contacts.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }

        public static implicit operator LayerMask(int value)
        {
            LayerMask m;
            m.mask = value;
            return m;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world box's corners, for the trigger checks.</summary>
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    /// <summary>
    /// Only two modes exist in this stub, while Unity's ForceMode also has Impulse and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        /// <summary>Radians per second about a world axis.</summary>
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        private Vector3 pendingChange;

        /// <summary>Moves the body there at once.</summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        /// <summary>Changes the velocity at the next physics step.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            pendingChange += force * (mode == ForceMode.Force ? Time.fixedDeltaTime / mass : Time.fixedDeltaTime);
        }

        /// <summary>One physics step: forces, gravity, then position and rotation.</summary>
        internal void Step(float dt)
        {
            Vector3 change = pendingChange;
            pendingChange = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            // No drag or angular drag is applied, and gravity is fixed at -9.81 on y. Unity's
            // Rigidbody also slows by its drag and angularDrag, the latter 0.05 by default, and
            // uses Physics.gravity.
            velocity += change + (useGravity ? new Vector3(0, -9.81f * dt, 0) : Vector3.zero);
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > maxAngularVelocity)
            {
                angularVelocity = angularVelocity * (maxAngularVelocity / w);
                w = maxAngularVelocity;
            }
            if (w > 0)
            {
                transform.rotation = Quaternion.AngleAxis(w * Mathf.Rad2Deg * dt, angularVelocity / w) * transform.rotation;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Nearest enabled, non-trigger BoxCollider on an active object of the mask's layers that the
        /// ray enters within maxDistance; a box holding the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            foreach (Component c in EngineHost.components)
            {
                BoxCollider box = c as BoxCollider;
                if (box == null || !box.enabled || box.isTrigger || box.destroyed || (layerMask & (1 << box.gameObject.layer)) == 0
                    || !box.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Transform t = box.transform;
                Vector3 scale = t.lossyScale;
                if (scale.x == 0 || scale.y == 0 || scale.z == 0)
                {
                    continue;
                }
                Vector3 o = t.InverseTransformPoint(origin) - box.center;
                Vector3 d = t.InverseTransformVector(dir);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float oi = At(o, i), di = At(d, i), h = At(box.size, i) * 0.5f;
                    if (Math.Abs(di) < 1e-9f)
                    {
                        miss = Math.Abs(oi) > h;
                        continue;
                    }
                    float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                    if (t1 > t2)
                    {
                        float s = t1;
                        t1 = t2;
                        t2 = s;
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        axis = i;
                    }
                    exit = Math.Min(exit, t2);
                }
                if (miss || enter < 0 || enter > exit || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance))
                {
                    continue;
                }
                float sign = At(d, axis) > 0 ? -1 : 1;
                Vector3 local = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                hitInfo.collider = box;
                hitInfo.distance = enter;
                hitInfo.point = origin + dir * enter;
                hitInfo.normal = t.rotation * local;
            }
            return hitInfo.collider != null;
        }

        private static float At(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }
    }
}
