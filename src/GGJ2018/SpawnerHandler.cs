using System.Collections.Generic;
using UnityEngine;

namespace GGJ2018 {
    public class SpawnerHandler : MonoBehaviour {

        private List<Transform> spawnPoints = new List<Transform>();

        // Use this for initialization
        private void Awake() {
            // Each child is a spawn point, in hierarchy order. At least one child is needed, or
            // both getters throw.
            for (int i = 0; i < transform.childCount; i++) {
                spawnPoints.Add(transform.GetChild(i));
            }
        }

        // Returns a random spawning point
        public Transform ReturnRandomSpawningPoint() {
            return spawnPoints[Random.Range(0, spawnPoints.Count)];
        }

        // Returns a spawning point from player id
        public Transform ReturnSpawningPointFromId(int id) {
            // Ids wrap around: with 4 points, id 5 uses point 1.
            return spawnPoints[id % spawnPoints.Count];
        }
    }
}
