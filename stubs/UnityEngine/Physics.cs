// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders are axis-aligned boxes in
// world space; the host sends trigger messages after each fixed step (Host.cs). Nothing falls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            Vector3 half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Walkable", 8 }
        };

        /// <summary>
        /// Unity returns -1 for a layer name it does not know; this stub instead adds the name
        /// under the next free number: 9 for the first such name, since the table starts with 6
        /// entries, then 10, and so on.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!_layers.TryGetValue(layerName, out int layer))
            {
                layer = 9 + _layers.Count - 6;
                _layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics
    {
        // The nearest enabled box on an active object on the masked layers; a ray that starts
        // inside a box does not hit it, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Host.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.GetBounds(out Vector3 min, out Vector3 max);
                if (Inside(origin, min, max)) continue;
                // Unity measures along the normalized direction; here t, distance and maxDistance
                // count lengths of direction as given, so they agree with Unity only for a unit
                // direction.
                if (Intersect(origin, direction, min, max, out float t) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + direction * t, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        static bool Intersect(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tNear)
        {
            tNear = 0f;
            float tFar = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (ds[i] == 0f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                if (t1 > tNear) tNear = t1;
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            return true;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            a.GetBounds(out Vector3 aMin, out Vector3 aMax);
            b.GetBounds(out Vector3 bMin, out Vector3 bMax);
            return aMin.x < bMax.x && aMax.x > bMin.x && aMin.y < bMax.y && aMax.y > bMin.y && aMin.z < bMax.z && aMax.z > bMin.z;
        }
    }
}
