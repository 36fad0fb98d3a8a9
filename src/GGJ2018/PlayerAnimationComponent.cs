/*
 * Turns gameplay events into Animator calls. Parameter and trigger names are serialized strings,
 * so each prefab can match its own controller. Movement is converted to local space and fed as
 * damped floats. Other calls set the ranged-charging bool, fire a trigger, or play the Dance state
 * directly. Only HandleMoveAnimation tolerates a missing Animator; the others use it unchecked.
 */
using UnityEngine;

namespace GGJ2018 {
    public class PlayerAnimationComponent : MonoBehaviour {

        [Header("Animation Settings")]
        [SerializeField] private Animator animatorController;
        [SerializeField] private string forwardParameter = "Forward";
        [SerializeField] private string sidewayParameter = "Right";
        [SerializeField] private string dodgeTrigger = "Dodge";
        [SerializeField] private string meleeAttackTrigger = "MeleeAttack";
        [SerializeField] private string rangeAttackTrigger = "RangeAttack";
        [SerializeField] private string specialAttackTrigger = "SpecialAttack";
        [SerializeField] private string deathTrigger = "Die";
        [SerializeField] private string hitTrigger = "Hit";
        [SerializeField] private string loadingRangeAttack = "isHolding";
        [SerializeField] private string winTrigger = "Win";



        // Animation Handling
        public void HandleMoveAnimation(Vector3 movement, Vector3 lookDirection, float deltaT) {
            if (animatorController == null) {
                return;
            }

            // World movement becomes local, so moving along the character's facing feeds Forward
            // and moving to its right feeds Right.
            Vector3 localMovement = transform.InverseTransformDirection(movement);
            // A damp time of 0.1 seconds makes the parameter approach the new value over several
            // frames instead of snapping.
            animatorController.SetFloat(forwardParameter, localMovement.z, 0.1f, deltaT);
            animatorController.SetFloat(sidewayParameter, localMovement.x, 0.1f, deltaT);
        }

        public void HandleMeleeAttackAnimation() {
            animatorController.SetTrigger(meleeAttackTrigger);
        }

        public void HandleLoadingRangeAttack(bool isLoading) {
            animatorController.SetBool(loadingRangeAttack, isLoading);
        }

        public void HandleRangeAttackAnimation() {
            animatorController.SetTrigger(rangeAttackTrigger);
        }

        public void HandleSpecialAttackAnimation() {
            animatorController.SetTrigger(specialAttackTrigger);
        }

        public void HandleDodgeAnimation() {
            animatorController.SetTrigger(dodgeTrigger);
        }

        public void HandleHit() {
            animatorController.SetTrigger(hitTrigger);
        }

        public void HandleDeath() {
            animatorController.SetTrigger(deathTrigger);
        }

        public void HandleWin() {
            // Plays the state by name, skipping controller transitions, so the controller needs a
            // state called Dance.
            animatorController.Play("Dance");
        }

        public void HandleBecomeDemon() {
        }
    }
}
