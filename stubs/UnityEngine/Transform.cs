// Stand-in for Unity's Transform: plain code, not Unity. Local position, rotation and scale under a
// parent; the world values are derived from them.
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent {
            get { return parentTransform; }
        }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>
        /// Keeps the world position and rotation unless worldPositionStays is false.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            Attach(newParent);
            if (worldPositionStays) {
                // Only position and rotation are restored; Unity also adjusts localScale so the
                // world scale stays the same.
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        internal void Attach(Transform newParent) {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 lossyScale {
            // A plain product of scales that ignores rotation, whereas Unity's lossyScale folds in
            // rotated parent scales.
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set {
                if (parent == null) {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point) {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) {
            return Quaternion.Inverse(rotation) * direction;
        }

        /// <summary>
        /// Turns forward toward the point; a zero direction leaves the rotation as it is.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero) {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        public void LookAt(Transform target) {
            LookAt(target.position, Vector3.up);
        }
    }
}
