/*
 * Trigger box for a melee hit that Init links to the attacking player. While enabled, it pushes a
 * living target along this object's forward axis with an impulse of 100 and damages it, giving the
 * attacker a level-up on a lethal hit. It then disables itself, so one enable lands at most one
 * hit.
 */
using UnityEngine;

namespace GGJ2018 {

    [RequireComponent(typeof(BoxCollider))]
    public class MeleeCollider : MonoBehaviour {

        private int damage;
        private PlayerMainComponent playerMainComponent;
        private BoxCollider collider;

        private void Awake() {
            collider = GetComponent<BoxCollider>();
        }

        public void EnableCollider(bool enable) {
            collider.enabled = enable;
        }

        public void Init(PlayerMainComponent playerMainComponent) {
            this.playerMainComponent = playerMainComponent;
        }

        private void OnTriggerEnter(Collider other) {
            var playerMainComponent = other.GetComponent<PlayerMainComponent>();

            if (playerMainComponent != null && !playerMainComponent.IsDead) {
                // The target must also carry a PlayerMovementComponent, and PushPlayer makes that
                // target skip its next velocity overwrite.
                other.GetComponent<PlayerMovementComponent>().PushPlayer(gameObject.transform.forward * 100);
                if (playerMainComponent.Health <= this.playerMainComponent.MeleeAttackDamage) {
                    this.playerMainComponent.LevelUp(playerMainComponent.Level);
                }
                playerMainComponent.HandleHit(this.playerMainComponent.MeleeAttackDamage);
                EnableCollider(false);
            }

        }
    }
}
