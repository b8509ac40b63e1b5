// Stand-in for the Unity engine's colliders, physics queries, camera, navigation agent, rigidbody,
// animator and particle system (not Unity's code): plain code, no physics engine, navmesh or
// rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 min => transform.position;
        internal virtual Vector3 max => transform.position;

        internal bool Overlaps(Collider other) =>
            min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y
            && min.z <= other.max.z && other.min.z <= max.z;
    }

    /// <summary>Axis-aligned at the transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 min => transform.position + center - size / 2;
        internal override Vector3 max => transform.position + center + size / 2;
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders() =>
            Player.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>());

        /// <summary>The nearest non-trigger collider on a layer in the mask (by default all but layer 2).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (var c in Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float enter = 0, exit = float.PositiveInfinity;
                int face = -1;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis);
                    float lo = Axis(c.min, axis), hi = Axis(c.max, axis);
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) exit = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; face = axis; }
                    exit = Math.Min(exit, t2);
                }
                if (face < 0 || enter > exit || enter > nearest) continue;
                nearest = enter;
                var normal = new float[3];
                normal[face] = -Math.Sign(Axis(ray.direction, face));
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, normal = new Vector3(normal[0], normal[1], normal[2]), collider = c };
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        /// <summary>Every active collider, triggers too, within radius of the point.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(position, Clamp(position, c.min, c.max)) <= radius).ToArray();

        static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
    }

    /// <summary>Perspective, field of view 60, from the camera's position and rotation.</summary>
    public class Camera : Component
    {
        static readonly float tanHalf = MathF.Tan(MathF.PI / 6);

        public static Camera main => Player.Objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = Screen.height / 2f;
            var view = new Vector3((position.x - Screen.width / 2f) / half * tanHalf, (position.y - half) / half * tanHalf, 1);
            return new Ray(transform.position, transform.rotation * view);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var r = transform.rotation;
            Vector3 view = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
            float half = Screen.height / 2f;
            return new Vector3(Screen.width / 2f + view.x / view.z / tanHalf * half, half + view.y / view.z / tanHalf * half, view.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    /// <summary>Keeps the parameters it is given; nothing animates.</summary>
    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class ParticleSystem : Component
    {
        public MainModule main = new MainModule();

        public class MainModule
        {
            public bool loop;
            public float duration;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at its speed, once one is set, keeping its height.</summary>
    public class NavMeshAgent : Component
    {
        public float speed;
        Vector3? target;

        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }

        internal void Step(float deltaTime)
        {
            Vector3 from = transform.position;
            if (target.HasValue)
                transform.position = Vector3.MoveTowards(from, new Vector3(target.Value.x, from.y, target.Value.z), speed * deltaTime);
        }
    }
}
