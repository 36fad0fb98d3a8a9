// Stand-in for Unity's physics (Rigidbody, BoxCollider, SphereCollider, Physics): plain code, not
// Unity. Axis-aligned boxes with rotation ignored, gravity, bodies pushed out of static colliders,
// and enter messages for pairs that start to touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode {
        Impulse
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        internal Vector3? movePosition;

        /// <summary>
        /// An impulse adds force / mass to the velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) {
            velocity += force / mass;
        }

        /// <summary>
        /// Taken at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) {
            movePosition = position;
        }
    }

    public abstract class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>
        /// The world box, scaled; rotation moves the centre but does not turn the box.
        /// </summary>
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class SphereCollider : Collider {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds {
            get {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * radius * System.Math.Max(scale.x, System.Math.Max(scale.y, scale.z)));
            }
        }
    }

    public class Collision {
        public GameObject gameObject;
        public Collider collider;
    }

    public static class Physics {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static Collider[] Colliders() {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
        }

        /// <summary>
        /// True when an enabled collider that does not hold the origin lies within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
            foreach (Collider collider in Colliders()) {
                Bounds box = collider.bounds;
                if (box.ClosestPoint(origin) == origin) {
                    continue;
                }
                float enter = 0f;
                float exit = maxDistance;
                for (int axis = 0; axis < 3; axis++) {
                    if (direction[axis] == 0f) {
                        if (origin[axis] < box.min[axis] || origin[axis] > box.max[axis]) {
                            exit = -1f;
                        }
                        continue;
                    }
                    // direction is not normalized, so near and far count in multiples of its
                    // length: with direction (0, 0, 2) and maxDistance 5 the ray reaches 10 units,
                    // where Unity measures maxDistance along the normalized direction.
                    float near = (box.min[axis] - origin[axis]) / direction[axis];
                    float far = (box.max[axis] - origin[axis]) / direction[axis];
                    enter = System.Math.Max(enter, System.Math.Min(near, far));
                    exit = System.Math.Min(exit, System.Math.Max(near, far));
                }
                if (enter <= exit) {
                    return true;
                }
            }
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) {
            return Colliders().Where(c => (c.bounds.ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }

        /// <summary>
        /// One step: gravity, moves, push-out from static colliders, then enter messages for the
        /// pairs that touch now and did not at the last step.
        /// </summary>
        internal static void Simulate(float dt) {
            Collider[] colliders = Colliders();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
                if (body.useGravity) {
                    // Gravity is a fixed 9.81 downwards; nothing here plays the part of Unity's
                    // settable Physics.gravity.
                    body.velocity.y -= 9.81f * dt;
                }
                body.transform.position = body.movePosition ?? body.transform.position + body.velocity * dt;
                body.movePosition = null;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body)) {
                    // Only colliders without a Rigidbody push a body out, so two bodies pass
                    // through each other, where Unity separates them.
                    foreach (Collider wall in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null)) {
                        PushOut(body, own.bounds, wall.bounds);
                    }
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++) {
                for (int j = i + 1; j < colliders.Length; j++) {
                    Rigidbody first = colliders[i].attachedRigidbody;
                    Rigidbody second = colliders[j].attachedRigidbody;
                    if ((first || second) && first != second && colliders[i].bounds.Intersects(colliders[j].bounds)) {
                        now.Add((colliders[i], colliders[j]));
                        if (!touching.Contains((colliders[i], colliders[j]))) {
                            entered.Add((colliders[i], colliders[j]));
                        }
                    }
                }
            }
            touching = now;
            // Only enter messages exist here; Unity also sends Stay and Exit messages for
            // collisions and triggers.
            foreach ((Collider a, Collider b) in entered) {
                Enter(a, b);
                Enter(b, a);
            }
        }

        private static void PushOut(Rigidbody body, Bounds own, Bounds wall) {
            float best = float.MaxValue;
            int bestAxis = -1;
            for (int axis = 0; axis < 3; axis++) {
                float up = wall.max[axis] - own.min[axis];
                float down = own.max[axis] - wall.min[axis];
                if (up <= 0f || down <= 0f) {
                    return;
                }
                if (up < System.Math.Abs(best)) {
                    best = up;
                    bestAxis = axis;
                }
                if (down < System.Math.Abs(best)) {
                    best = -down;
                    bestAxis = axis;
                }
            }
            Vector3 shift = Vector3.zero;
            shift[bestAxis] = best;
            body.transform.position += shift;
            if (body.velocity[bestAxis] * best < 0f) {
                body.velocity[bestAxis] = 0f;
            }
        }

        private static void Enter(Collider self, Collider other) {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
                if (trigger) {
                    script.Call("OnTriggerEnter", other);
                }
                else {
                    script.Call("OnCollisionEnter", new Collision { gameObject = other.gameObject, collider = other });
                }
            }
        }
    }
}
