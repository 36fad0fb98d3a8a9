/*
 * Shoot(i) instantiates particlePrefabs[i] at points[i]'s position with no rotation. It is placed
 * under a parent chosen by parentingType: none, this object, or particlesParent.
 */
using UnityEngine;

namespace Invasion {
    public class ParticleAnimationEvent : MonoBehaviour {
        
        [Header("Particles Parenting")]
        [SerializeField] private ParentingOptions parentingType;
        [SerializeField] private GameObject particlesParent;

        [Header("Particle Shooting Points")]
        [SerializeField] private Transform[] points;


        [Header("Particle Prefabs")]
        [SerializeField] private GameObject[] particlePrefabs;
        
        public void Shoot(int i = 0) {

            Transform parent = null;

            switch (parentingType) {
                case ParentingOptions.None:
                    parent = null;
                    break;

                case ParentingOptions.ThisGameObject:
                    parent = gameObject.transform;
                    break;

                case ParentingOptions.AnotherGameObject:
                    // If particlesParent is unset, the particle falls back to the scene root, as
                    // with None.
                    parent = particlesParent != null ? particlesParent.transform : null;
                    break;

                default:
                    break;
            }

            // Precaution handling
            if (i < points.Length && i < particlePrefabs.Length) {
                Transform currentPoint = points[i];
                GameObject currentParticlePrefab = particlePrefabs[i];

                if (currentPoint == null || currentParticlePrefab == null) {
                    return;
                }
                // Only the point's position is used; its rotation is ignored in favour of
                // Quaternion.identity.
                Instantiate(currentParticlePrefab, currentPoint.position, Quaternion.identity, parent);
            }
                    
        }

        private enum ParentingOptions {
            None,
            ThisGameObject,
            AnotherGameObject
        }
    }
}
