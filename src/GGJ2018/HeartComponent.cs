/*
 * Swaps any body with a PlayerMainComponent that collides with it for a demonPrefab instance
 * spawned at the heart's position, with no level check. The demon replaces the old player as a
 * camera target, and the heart then destroys itself.
 */
using UnityEngine;

namespace GGJ2018 {
    public class HeartComponent : MonoBehaviour {

        [SerializeField] private GameObject demonPrefab;

        private void OnCollisionEnter(Collision collision) {
            PlayerMainComponent pmc = collision.gameObject.GetComponent<PlayerMainComponent>();
            if (pmc == null) {
                return;
            }
            EvokeDemon(pmc);
        }

        private void EvokeDemon(PlayerMainComponent pmc) {
            MultipleTargetCamera mtc = GameObject.FindObjectOfType<MultipleTargetCamera>();
            mtc.RemovePlayer(pmc.gameObject.transform);

            Destroy(pmc.gameObject);

            PlayerMainComponent demonPmc = Instantiate(demonPrefab, transform.position, Quaternion.identity).GetComponent<PlayerMainComponent>();

            mtc.AddPlayer(demonPmc.gameObject.transform);
            // The destroyed player's component can still be read this frame, because Destroy is
            // deferred.
            demonPmc.InitPlayerMainComponent(pmc, true);

            Destroy(this.gameObject);
        }
    }
}
