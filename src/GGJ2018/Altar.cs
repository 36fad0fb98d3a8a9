/*
 * Runs a trigger volume that does nothing until ActivateAltar is called. After that, a player
 * entering it is checked against demonLevel. A player at or above that level is replaced by a
 * demonPrefab instance, and the altar then destroys itself. A lower-level player takes 10 damage
 * instead.
 */
using UnityEngine;

namespace GGJ2018 {
    public class Altar : MonoBehaviour {
        [SerializeField] private GameObject evokeDemonPrefab;
        [SerializeField] private GameObject demonPrefab;

        private bool altarIsActive;
        private bool demonIsEvoked;

        // Setting Demon Level
        [SerializeField] private int demonLevel = 6;
        public int DemonLevel {
            get {
                return demonLevel;
            }
        }


        public void ActivateAltar () {
            if (altarIsActive)
                return;
        
            // The evoke effect is parented to the altar, so it disappears when CloseAltar destroys
            // the altar.
            Instantiate(evokeDemonPrefab, transform.position, Quaternion.Euler(new Vector3(-90f, 0f, 0f)), gameObject.transform);
            altarIsActive = true;
        }

        private void OnTriggerEnter(Collider other) {
            if (!altarIsActive)
                return;

            if (demonIsEvoked) 
                return;

            PlayerMainComponent pmc = other.GetComponent<PlayerMainComponent>();
            if (pmc == null) {
                return;
            }

            if (pmc.Level >= demonLevel) {
                EvokeDemon(pmc);
            }

            else {
                pmc.HandleHit(10);
            }
            
        }

        private void EvokeDemon (PlayerMainComponent pmc) {
            MultipleTargetCamera mtc = GameObject.FindObjectOfType<MultipleTargetCamera>();

            // The flag is raised before any destruction, so later triggers in the same frame
            // return early.
            demonIsEvoked = true;
            mtc.RemovePlayer(pmc.gameObject.transform);
            Destroy(pmc.gameObject);

            PlayerMainComponent demonPmc = Instantiate(demonPrefab, transform.position, Quaternion.identity).GetComponent<PlayerMainComponent>();
            
            mtc.AddPlayer(demonPmc.gameObject.transform);
            // The old component is still readable here because Unity defers Destroy until the end
            // of the frame.
            demonPmc.InitPlayerMainComponent(pmc, true);

            CloseAltar();

        }

        private void CloseAltar() {
            Destroy(this.gameObject);
        }
    }
}
