/*
 * Reads the owning player's input each frame and runs the special, melee and ranged checks in that
 * order, skipping all of them while the player is dead. Melee enables a MeleeCollider for
 * hitDuration after colliderDelay. Ranged builds aimingPower while the player aims, then fires a
 * Bullet after spawningDelay, and a strong enough charge makes it bigger and faster. Special only
 * animates unless the player is a demon, in which case it damages other players within 3 units.
 * Sibling components are fetched in Start, with the UI handler taken from children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GGJ2018 {
    public class PlayerAttackComponent : MonoBehaviour {

        // Must not be null
        [Header("Special Attack Settings")]
        private PlayerMainComponent playerMain;
        private PlayerAnimationComponent playerAnimation;
	    private PlayerMovementComponent playerMovement;
        private PlayerUIHandler playerUI;

        private const string MELEEATTACK = "MeleeAttack";
        private const string RANGEATTACK = "RangeAttack";
        private const string SPECIALATTACK = "SpecialAttack";



        /////////////////////////////////////////////
        ///////////////MELEE ATTACK//////////////////
        ////////////////////////////////////////////
        [Header("Melee Attack Settings")]
        [SerializeField] private GameObject hitCollider;            // Needed for melee attack, can be null

        // State variable
        private bool isAttacking;                                   // Can the character attack again?
        private bool isLoadingRangeAttack;                          // Is the character loading its range attack?

        // Melee attack reference
        private MeleeCollider meleeCollider;
        [SerializeField] private float colliderDelay = 0.5f;
        [SerializeField] private float hitDuration = .1f;


        /////////////////////////////////////////////
        ///////////////RANGE ATTACK //////////////////
        ////////////////////////////////////////////
        [Header("Range Attack Settings")]
        [SerializeField] private GameObject bulletPrefab;           // Bullet to launch
        [SerializeField] private Transform bulletSpawningPoint;     // Can be null if character doesn't know how to range attack
        [SerializeField] private ParticleSystem spawningParticle;
        [SerializeField] private float spawningDelay = 0.2f;

        // Aiming variables
        private float aimingPower;


        private void Start() {
            playerMain = GetComponent<PlayerMainComponent>();
            playerAnimation = GetComponent<PlayerAnimationComponent>();
            playerMovement = GetComponent<PlayerMovementComponent>();
            playerUI = GetComponentInChildren<PlayerUIHandler>();

            // Melee attack setting script
            if (hitCollider != null) {
                meleeCollider = hitCollider.GetComponent<MeleeCollider>();
                meleeCollider.Init(playerMain);
                // The collider starts disabled and is only switched on during the melee
                // coroutine's hit window.
                meleeCollider.EnableCollider(false);
            }

            if (playerUI != null) {
                playerUI.ShowAiming(false);
            }
        }

        
        private void Update() {
            if (playerMain.IsDead) {
                return;
            }

            // isAttacking only blocks within one frame. A melee press sets it, and because
            // CheckRangeAttack runs after CheckMeleeAttack, a ranged button-down in that same
            // frame is ignored.
            isAttacking = false;

            CheckSpecialAttack();
            CheckMeleeAttack();
            CheckRangeAttack();
        }


        /////////////////////////////////////////////
        //////////CHECKING IF PLAYER ATTACK//////////
        ////////////////////////////////////////////

        private void CheckMeleeAttack() {
            if (playerMain.PlayerInput.GetButtonDown(MELEEATTACK) && !isAttacking && !isLoadingRangeAttack) {
                isAttacking = true;
                MeleeAttack();
            }
        }

        private void CheckRangeAttack() {
            // The animator's charging bool mirrors the charge state every frame, before it changes
            // below.
            playerAnimation.HandleLoadingRangeAttack(isLoadingRangeAttack);

            // If the player is aiming
            if (isLoadingRangeAttack && playerMovement.IsAiming) {
                // Increase aiming power
                aimingPower += 0.06f;

                // Shows aiming handling
                playerUI.ShowAiming(true);
                playerUI.SetAimingPower(aimingPower);
            }

            // If the player lost its aiming direction
            if (isLoadingRangeAttack && !playerMovement.IsAiming) {
                // Letting go of the aim direction fires at the current power and resets it, and
                // the later blocks then see isLoadingRangeAttack false.
                playerUI.ShowAiming(false);
                playerUI.SetAimingPower(aimingPower);
                isLoadingRangeAttack = false;
                RangeAttack(aimingPower);
                aimingPower = 0;
            }

            // If the player presses range attack
            if (!isLoadingRangeAttack && playerMain.PlayerInput.GetButton(RANGEATTACK) && playerMovement.IsAiming) {
                // Holding the button while aiming starts a charge, even if the press began before
                // aiming did.
                aimingPower = 0;
                isLoadingRangeAttack = true;
                playerUI.ShowAiming(true);
                playerUI.SetAimingPower(0);
            }

            // If the player presses range attack
            if (playerMain.PlayerInput.GetButtonDown(RANGEATTACK) && !isAttacking && playerMovement.IsAiming) {
                // A fresh press restarts the charge at zero, even while a charge is already
                // loading.
                aimingPower = 0;
                isLoadingRangeAttack = true;
                playerUI.ShowAiming(true);
                playerUI.SetAimingPower(0);
            }

            // If the player finishes its range attack
            if (playerMain.PlayerInput.GetButtonUp(RANGEATTACK) && isLoadingRangeAttack && playerMovement.IsAiming) {
                // Power is not reset here; the next charge start sets it back to 0.
                isLoadingRangeAttack = false;
                playerUI.ShowAiming(false);

                RangeAttack(aimingPower);
            }
        }

        private void CheckSpecialAttack() {
            if (playerMain.PlayerInput.GetButtonDown(SPECIALATTACK) && !isAttacking && !isLoadingRangeAttack) {
                SpecialAttack();
            }
        }

        /////////////////////////////////////////////
        ///////////// MELEE ATTACK //////////////////
        ////////////////////////////////////////////
        public void MeleeAttack() {

            // Characters without a hit collider cannot melee, and they get no animation either.
            if (hitCollider == null) {
                return;
            }

            playerAnimation.HandleMeleeAttackAnimation();
            StartCoroutine(MeleeAttackCoroutine());
        }

        private IEnumerator MeleeAttackCoroutine() {
            yield return new WaitForSeconds(colliderDelay);
            // Init is repeated before each enable, so the collider always carries this player as
            // owner.
            meleeCollider.Init(playerMain);
            meleeCollider.EnableCollider(true);

            yield return new WaitForSeconds(hitDuration);
            meleeCollider.EnableCollider(false);
        }



        /////////////////////////////////////////////
        /////////////// RANGE ATTACK //////////////////
        ////////////////////////////////////////////
        private void RangeAttack(float aimingPower) {

            // Without a spawning point, the ranged attack does nothing, animation included.
            if (bulletSpawningPoint == null) {
                return;
            }

            playerAnimation.HandleRangeAttackAnimation();
            StartCoroutine(RangeAttackCoroutine(aimingPower));
        }

        private IEnumerator RangeAttackCoroutine (float aimingPower) {
            yield return new WaitForSeconds(spawningDelay);
            if (spawningParticle != null) {
                Instantiate(spawningParticle, bulletSpawningPoint.position, bulletSpawningPoint.rotation);
            }
            if (bulletPrefab) {
                Bullet bullet = Instantiate(bulletPrefab, bulletSpawningPoint.position, bulletSpawningPoint.rotation).GetComponent<Bullet>();
                bullet.Init(playerMain);

                // Example: a charge of 0.9 or more multiplies the bullet's scale by 1.5 and gives
                // it a 1.5 speed multiplier.
                if (aimingPower >= 0.9f) {
                    bullet.gameObject.transform.localScale *= 1.5f;
                    bullet.SetSpeedMulti(1.5f);
                }
                
            }
        }

        

        /////////////////////////////////////////////
        /////////////// SPECIAL ATTACK //////////////
        ////////////////////////////////////////////
        private void SpecialAttack() {
            
            playerAnimation.HandleSpecialAttackAnimation();
            Debug.Log("Special attack");

            // DemonSpecial
            if (playerMain.IsDemon) {
                // Only demons get an effect: a sphere of radius 3 around the player is searched
                // for hits.
                Collider[] colliders = Physics.OverlapSphere(transform.position, 3);

                for (int i = 0; i < colliders.Length; i++) {
                    PlayerMainComponent pmc = colliders[i].gameObject.GetComponent<PlayerMainComponent>();
                    if (pmc != null && pmc.PlayerId != playerMain.PlayerId) {
                        // Damage is twice the target's own MeleeAttackDamage, not the attacker's,
                        // and the player's own id is skipped.
                        pmc.HandleHit(pmc.MeleeAttackDamage * 2);
                    }

                    Debug.Log(colliders[i].gameObject.name);
                }

            }
        }

    }
}
