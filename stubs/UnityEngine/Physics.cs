// Stand-in for the Unity engine's physics, the plainest that answers from the objects in the scene:
// colliders are axis-aligned boxes around their object (rotation is not applied), a ray hits the boxes
// it crosses, a rigidbody moves by its velocity each FixedUpdate and stops in front of another collider.
// Physics.collisions = false plays a wall hack: rays and bodies pass through everything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial struct Vector3
    {
        public static Vector3 forward => new Vector3(0, 0, 1);
    }

    public partial class GameObject
    {
        public int layer;
    }

    public partial class Transform
    {
        /// <summary>Rotation is not applied by the stand-in.</summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public partial class Collider : Component
    {
        /// <summary>Half the size of the box the collider takes around its object.</summary>
        internal virtual Vector3 Extents => new Vector3(0.5f, 0.5f, 0.5f);
        internal Vector3 Min => transform.position - Extents;
        internal Vector3 Max => transform.position + Extents;
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Extents => size * 0.5f;
    }

    public partial class CapsuleCollider : Collider
    {
        public float height = 2f;
        internal override Vector3 Extents => new Vector3(0.5f, height / 2, 0.5f);
    }

    public partial class CharacterController : Collider { }

    public struct RaycastHit { }

    public static partial class Physics
    {
        /// <summary>The cheat switch: false lets rays and bodies through every collider.</summary>
        public static bool collisions = true;

        internal static IEnumerable<Collider> Colliders(int layerMask) => Engine.Objects.ToList()
            .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.GetComponents<Collider>());

        /// <summary>Distance along the segment at which it enters the box, or null.</summary>
        internal static float? Enter(Vector3 min, Vector3 max, Vector3 origin, Vector3 direction, float maxDistance)
        {
            float near = 0, far = maxDistance;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return null; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            return near;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            if (!collisions) return 0;
            int count = 0;
            foreach (var c in Colliders(layerMask))
            {
                if (count == results.Length) break;
                if (Enter(c.Min, c.Max, origin, direction, maxDistance) != null)
                    results[count++] = new RaycastHit();
            }
            return count;
        }
    }

    /// <summary>A MonoBehaviour in the stand-in, so that the player loop moves it in FixedUpdate.</summary>
    public partial class Rigidbody : MonoBehaviour
    {
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        void FixedUpdate()
        {
            if (velocity == Vector3.zero) return;
            var step = velocity * Time.fixedDeltaTime;
            float length = (float)Math.Sqrt(step.x * step.x + step.y * step.y + step.z * step.z);
            var own = GetComponent<Collider>();
            if (Physics.collisions && own != null)
            {
                // The box of this body swept along the step: does it reach another collider?
                foreach (var other in Physics.Colliders(~0).Where(c => c.gameObject != gameObject))
                {
                    var grown = new Vector3(own.Extents.x + other.Extents.x, own.Extents.y + other.Extents.y, own.Extents.z + other.Extents.z);
                    var min = other.transform.position - grown; var max = other.transform.position + grown;
                    var p = transform.position;
                    bool inside = p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
                    if (inside) continue;
if (Physics.Enter(min, max, p, step / length, length) != null) { velocity = Vector3.zero; return; }
                }
            }
            transform.position += step;
        }
    }
}
