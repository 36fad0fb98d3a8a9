/*
 * Keeps every tracked transform in view. LateUpdate eases the camera toward the centre of the
 * targets' bounding box plus offset, and widens the field of view as the targets spread apart. The
 * targets start as the players present at Start and change through AddPlayer and RemovePlayer.
 * With no targets the camera stays where it is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GGJ2018 {
    public class MultipleTargetCamera : MonoBehaviour {
        public List<Transform> targets = new List<Transform>();
        [SerializeField] private Vector3 offset;
        [SerializeField] private float smoothTime = .1f;
        [SerializeField] private float minZoom = 40f;
        [SerializeField] private float maxZoom = 10f;
        [SerializeField] private float zoomLimiter = 38f;
        private Vector3 velocity;
        private Camera cam;

        private void Start() {
            cam = GetComponent<Camera>();

            PlayerMainComponent[] pmcs = GameObject.FindObjectsOfType<PlayerMainComponent>();
            for (int i = 0; i < pmcs.Length; i++) {
                targets.Add(pmcs[i].gameObject.transform);
            }
        }

        void LateUpdate() {
            if (targets.Count == 0) {
                return;
            }

            Move();
            Zoom();
        }

        void Zoom() {
            // Mathf.Lerp clamps its factor to 0..1. Example: a spread of 19 gives 19/38 = 0.5, so
            // the result is 25, and any spread of 38 or more gives 40.
            float newZoom = Mathf.Lerp(maxZoom, minZoom, GetGreatestDistance() / zoomLimiter);
            // The target is newZoom plus 25, approached by a deltaTime fraction each frame rather
            // than jumped to.
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, newZoom + 25, Time.deltaTime);
        }

        void Move() {
            Vector3 centerPoint = GetCenterPoint();
            Vector3 newPosition = centerPoint + offset;
            transform.position = Vector3.SmoothDamp(transform.position, newPosition, ref velocity, smoothTime);
        }

        float GetGreatestDistance() {
            var bounds = new Bounds(targets[0].position, Vector3.zero);
            for (int i = 0; i < targets.Count; i++) {
                bounds.Encapsulate(targets[i].position);
            }
            // Uses the horizontal diagonal of the box only; height differences between targets
            // don't affect zoom.
            return Mathf.Sqrt(bounds.size.x * bounds.size.x + bounds.size.z * bounds.size.z);
        }

        Vector3 GetCenterPoint() {
            // A single target is its own centre.
            if (targets.Count == 1) {
                return targets[0].position;
            }
            var bounds = new Bounds(targets[0].position, Vector3.zero);
            for (int i = 0; i < targets.Count; i++) {
                bounds.Encapsulate(targets[i].position);
            }
            return bounds.center;
        }


        public void RemovePlayer(Transform playerToRemove) {
            // List.Remove drops the first matching entry and does nothing if the transform isn't
            // listed.
            targets.Remove(playerToRemove);
        }

        public void AddPlayer(Transform playerToAdd) {
            targets.Add(playerToAdd);
        }
    }
}
