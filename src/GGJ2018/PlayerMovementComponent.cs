/*
 * Turns one player's stick input into Rigidbody velocity, facing and dodge moves on a flat plane
 * relative to the camera. Update reads input, then either dodges or recomputes movement and look
 * direction, writes velocity and eases rotation. LateUpdate passes the same frame's values to the
 * animation component. The flattened camera axes are captured once in Start, so later camera moves
 * are not followed.
 */
using UnityEngine;

namespace GGJ2018 {

    /// <summary>
    /// Velocity is written directly every frame, except in the Update after a push, so a push
    /// lasts one physics step.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerMovementComponent : MonoBehaviour {

        /// <summary>
        /// Both sibling components are fetched in Start: PlayerMainComponent supplies input and
        /// death state and must be present, while the animation component may be absent.
        /// </summary>
        PlayerMainComponent playerMain;
        PlayerAnimationComponent playerAnimation;
        private Rigidbody rb;

        // data
        private const string LSH = "LeftStickHorizontal";
        private const string LSV = "LeftStickVertical";
        private const string RSH = "RightStickHorizontal";
        private const string RSV = "RightStickVertical";
        private const string DODGE = "Dodge";

        [SerializeField]
        private float speed = 1f;
        [SerializeField]
        private float dodgeDistance = 3f;


        // movement input
        private Vector3 mainCameraForward;
        /// <summary>
        /// Captured once in SetupCamera with y zeroed and renormalized, so stick input never drives
        /// vertical movement.
        /// </summary>
        private Vector3 mainCameraRight;

        private float lsh;
        private float lsv;
        private float rsh;
        private float rsv;
        private bool dodge;

        private Vector3 movement;
        private Vector3 lookDirection;
        private bool isAiming;
        private bool isPushed;
        /// <summary>
        /// True only on frames where the right stick gives a non-zero direction.
        /// </summary>
        public bool IsAiming { get { return this.isAiming; }  }

        void Start() {
            playerMain = GetComponent<PlayerMainComponent>();
            playerAnimation = GetComponent<PlayerAnimationComponent>();
            rb = GetComponent<Rigidbody>();

            SetupCamera();
        }

        private void SetupCamera() {
            var camera = Camera.main.transform;

            this.mainCameraForward = camera.forward;
            this.mainCameraRight = camera.right;

            // Zeroing y before normalizing keeps both axes horizontal and of unit length; without
            // the normalize, a camera tilted downward would shorten forward movement.
            this.mainCameraForward.y = 0f;
            this.mainCameraRight.y = 0f;

            this.mainCameraForward.Normalize();
            this.mainCameraRight.Normalize();
        }

        /// <summary>
        /// Stick fields keep their last values while the game is stopped or the player is dead; the
        /// dodge flag is cleared, so a dodge read before that does not repeat.
        /// </summary>
        private void UpdateInput() {
            this.dodge = false;
            if (!GameManager.Instance.GameIsRunning) {

                return;
            }
            if ( playerMain.IsDead) {
                return;
            }
    // @note we are using Rewired here, we could use normal unity Input. Just leave as it is :)
    
            this.lsh = playerMain.PlayerInput.GetAxis (LSH);
            this.lsv = playerMain.PlayerInput.GetAxis (LSV);

            this.rsh = playerMain.PlayerInput.GetAxis (RSH);
            this.rsv = playerMain.PlayerInput.GetAxis (RSV);   
            
            this.dodge = playerMain.PlayerInput.GetButtonDown (DODGE);
        }

        private void UpdateMovementAndLookDirection() {
            this.movement = this.lsv * this.mainCameraForward + this.lsh * this.mainCameraRight;
            // The right stick sets aiming direction; normalizing means only its angle matters, not
            // how far it is pushed.
            this.lookDirection = (this.rsv * this.mainCameraForward + this.rsh * this.mainCameraRight).normalized;
            this.isAiming = true;

            if (playerMain.IsDead || !GameManager.Instance.GameIsRunning)
                movement = Vector3.zero;

            // With the right stick idle, the player faces its movement direction. With both sticks
            // idle, lookDirection stays zero.
            if (this.lookDirection == Vector3.zero) {
                this.isAiming = false;
                this.lookDirection = this.movement.normalized;
            }
        }

        private void HandleAnimation()
        {
            if (playerAnimation == null)
                return;
            
            if (dodge) {
                playerAnimation.HandleDodgeAnimation();
            }
            else {
                playerAnimation.HandleMoveAnimation(movement, lookDirection, Time.deltaTime);
            }
        }

        private void Update () {
            UpdateInput();
     
            // On a dodge frame, movement is not recomputed, so Dodge uses the previous frame's
            // movement, and velocity and rotation keep their old values.
            if (this.dodge) {
                Dodge();
            }
            else {
                UpdateMovementAndLookDirection();

                if (!this.isPushed) {
                    this.rb.velocity = this.movement * this.speed;
                    // The whole velocity is replaced each frame, so vertical speed is always a
                    // fixed 2 units per second downward, whatever came before.
                    this.rb.velocity += Vector3.down * 2;
                }
                this.isPushed = false;

                Quaternion rotOld = this.transform.rotation;
                this.transform.LookAt(this.transform.position + this.lookDirection, this.transform.up);
                Quaternion rotNew = this.transform.rotation;
                // Each Update closes 20% of the remaining rotation, so turning eases out: a 90°
                // gap shrinks to about 72° after one frame.
                this.transform.rotation = Quaternion.Lerp(rotOld, rotNew, 0.2f);
            }
        }

        private void Dodge() {
            // When movement is near zero (magnitude ≤ 0.01), the dodge goes along the current
            // facing instead.
            if (this.movement.magnitude <= 0.01) {
                if (!TestDodgeSpace(this.transform.forward * dodgeDistance)) {
                    // MovePosition covers the full dodge distance, 3 units by default, in one
                    // physics step.
                    this.rb.MovePosition(this.transform.position + this.transform.forward * dodgeDistance);
                }
                else {
                    // A blocked dodge clears the flag, so LateUpdate plays the move animation
                    // instead of the dodge animation.
                    dodge = false;
                }
            }
            else {
                if (!TestDodgeSpace(this.movement.normalized * dodgeDistance)) {
                    this.rb.MovePosition(this.transform.position + this.movement.normalized * dodgeDistance);
                }
                else {
                    dodge = false;
                }
            }
        }

        private bool TestDodgeSpace(Vector3 dodgeVector) {
            // Casts a ray from the pivot along the dodge vector for its full length and returns
            // true when any collider is in the way, which cancels the dodge.
            return Physics.Raycast(this.transform.position, dodgeVector.normalized, dodgeVector.magnitude);
        }

        void LateUpdate()
        {
            HandleAnimation();
        }

        // apply force - whatever direction this player is facing, add the force (so, they are flung forward from melee hit, etc)
        public void PushPlayer(Vector3 forceToApply)
        {
            rb.AddForce(forceToApply, ForceMode.Impulse);
            isPushed = true;
        }
    }
}
