// Stand-in for Unity: box and sphere colliders, raycasts and overlaps over the loaded scenes, a
// camera looking straight down, and a NavMeshAgent that walks straight to its destination.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract bool Raycast(Ray ray, out float distance);
        internal abstract Vector3 ClosestPoint(Vector3 point);
        internal abstract bool IntersectsBox(Vector3 min, Vector3 max);

        internal bool OverlapsSphere(Vector3 center, float radius)
        {
            return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }

        internal bool Overlaps(Collider other)
        {
            if (other is SphereCollider s) return OverlapsSphere(s.WorldCenter, s.radius);
            var box = (BoxCollider)other;
            box.Bounds(out var min, out var max);
            return IntersectsBox(min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            // Scale is ignored here, unlike Unity, where the box grows with the transform's lossy
            // scale.
            Quaternion q = transform.rotation;
            Vector3 c = transform.position + q * center;
            Vector3 ax = q * new Vector3(size.x * 0.5f, 0, 0), ay = q * new Vector3(0, size.y * 0.5f, 0), az = q * new Vector3(0, 0, size.z * 0.5f);
            var half = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            min = c - half;
            max = c + half;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            // The ray is tested against the world-aligned bounds, so a rotated box is hit over its
            // whole bounding box, unlike Unity, which tests the rotated box itself.
            Bounds(out var min, out var max);
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                near = Mathf.Max(near, t1);
                far = System.Math.Min(far, t2);
                if (near > far) return false;
            }
            // An origin inside the box gives a hit at distance 0, unlike Unity, whose raycasts do
            // not detect colliders that contain the origin.
            distance = near;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Bounds(out var min, out var max);
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal override bool IntersectsBox(Vector3 min, Vector3 max)
        {
            Bounds(out var a, out var b);
            return a.x <= max.x && b.x >= min.x && a.y <= max.y && b.y >= min.y && a.z <= max.z && b.z >= min.z;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.position + transform.rotation * center; } }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 toCenter = WorldCenter - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float d2 = toCenter.sqrMagnitude - along * along;
            distance = 0f;
            if (d2 > radius * radius) return false;
            float half = System.MathF.Sqrt(radius * radius - d2);
            // From inside the sphere the far crossing is returned as a hit, while Unity reports no
            // hit there.
            distance = along - half >= 0f ? along - half : along + half;
            return distance >= 0f;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter;
            Vector3 offset = p - c;
            return offset.magnitude <= radius ? p : c + offset.normalized * radius;
        }

        internal override bool IntersectsBox(Vector3 min, Vector3 max)
        {
            Vector3 c = WorldCenter;
            var closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return (closest - c).sqrMagnitude <= radius * radius;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        private static List<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            var found = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && query == QueryTriggerInteraction.Ignore) continue;
                found.Add(c);
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (c.Raycast(ray, out float distance) && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { distance = distance, collider = c, point = ray.origin + ray.direction * distance };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            int count = 0;
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (count == results.Length) break;
                if (c.OverlapsSphere(position, radius)) results[count++] = c;
            }
            return count;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // orientation is ignored and the query box stays world-aligned, unlike Unity, which
            // rotates it.
            return Candidates(layerMask, queryTriggerInteraction).FindAll(c => c.IntersectsBox(center - halfExtents, center + halfExtents)).ToArray();
        }
    }

    /// <summary>The camera looks straight down: the screen point (x, y) is the world point (x, z).</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Any enabled camera is returned, unlike Unity, which only returns one tagged
                // MainCamera.
                foreach (var camera in Object.FindObjectsOfType<Camera>()) if (camera.enabled) return camera;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, 500f, position.y), Vector3.down);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 velocity;

        private Vector3 _destination;

        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }

        public Vector3 destination { get { return _destination; } set { SetDestination(value); } }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            hasPath = true;
            return true;
        }

        internal void Move(float deltaTime)
        {
            // stoppingDistance is ignored and the agent stops only on the destination itself,
            // unlike Unity's agent, which stops within that distance.
            if (!hasPath || isStopped || !enabled) return;
            Vector3 position = transform.position;
            Vector3 next = Vector3.MoveTowards(position, _destination, speed * deltaTime);
            transform.position = next;
            velocity = (next - position) / deltaTime;
            if (next == _destination)
            {
                hasPath = false;
                velocity = Vector3.zero;
            }
        }
    }
}
