/*
 * Moves a projectile forward each frame until it hits something. On a hit it stops the bullet,
 * plays a "Close" animation and damages a living player it struck, giving the shooter a level-up
 * when the hit is lethal. Init must run before any collision, since the hit reads the shooter's
 * damage.
 */
using UnityEngine;

namespace GGJ2018 {

    [RequireComponent(typeof(SphereCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class Bullet : MonoBehaviour {

        private int damage;
        private Rigidbody rb;
        private PlayerMainComponent playerMainComponent;
        private Animator animatorController;

        [SerializeField]
        private float bulletSpeed = 5;
        private bool isUpdating = true;

        private void Awake () {
            rb = GetComponent<Rigidbody>();
            animatorController = this.GetComponentInChildren<Animator>();
        }

        private void Update() {
            if (!isUpdating)
                return;
            // bulletSpeed is a distance per frame: with the default 5, each Update moves the
            // bullet 5 units along its forward axis.
            this.rb.MovePosition(this.transform.position + this.transform.forward * bulletSpeed);
        }

        public void Init(PlayerMainComponent playerMainComponent) {
            this.playerMainComponent = playerMainComponent;
            this.damage = playerMainComponent.RangeAttackDamage;
        }

        public void SetSpeedMulti(float mul) {
            this.bulletSpeed = this.bulletSpeed * mul;
        }

        private void OnCollisionEnter(Collision collision) {
            var playerMainComponent = collision.gameObject.GetComponent<PlayerMainComponent>();
            this.rb.velocity = Vector3.zero;

            isUpdating = false;
            animatorController.SetTrigger("Close");

            if (playerMainComponent != null && !playerMainComponent.IsDead) {
                // This check runs before HandleHit so it sees the target's health and level before
                // the hit; health 10 against damage 10 counts as lethal.
                if (playerMainComponent.Health <= this.playerMainComponent.RangeAttackDamage) {
                    this.playerMainComponent.LevelUp(playerMainComponent.Level);
                }
                playerMainComponent.HandleHit(this.playerMainComponent.RangeAttackDamage);
            }
        }
    }
}
