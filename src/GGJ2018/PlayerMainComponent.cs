/*
 * Tracks one player's health, level and input binding, and turns damage into death, a delayed
 * self-destroy and, for demons, a dropped heart. Awake binds the Rewired player from playerId and
 * takes the level and health from initialLevel. The InitPlayerMainComponent overloads later rebind
 * the id, choose a material from the id, and can copy another player's id and level. Per-level
 * numbers come from levelSettings indexed by level. HandleHit lowers health, and when it reaches
 * zero it calls Die, which notifies GameManager and starts the destroy coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

namespace GGJ2018
{
    public class PlayerMainComponent : MonoBehaviour
    {
        #region Inspector fields

        /// <summary>
        /// Cast to int, this value serves as both the Rewired player index and the material index.
        /// </summary>
        [Header("General Settings")] [SerializeField]
        private PlayersId playerId;

        [SerializeField] private int initialLevel;

        [SerializeField] private PlayerLevelsSettings levelSettings;

        [Space] [Header("Materials")] [SerializeField]
        private Material[] materials;

        [Space] [Header("Demon Settings")] [SerializeField]
        private GameObject heartPrefab;

        [Space] [Header("Audio Settings")] [SerializeField]
        private AudioClip onMeleeAudio;

        [SerializeField] private AudioClip onRangeAudio;
        [SerializeField] private AudioClip onDeathAudio;

        #endregion


        #region Private variables

        private int health;
        private int level;
        private Player playerInput;
        private bool isInvincible;
        private bool isDead = false;
        private bool isDemon;

        private AudioSource audioSource;

        private PlayerAnimationComponent playerAnimationComponent;
        #endregion


        #region Getters & Setters

        public Player PlayerInput
        {
            get { return playerInput; }
        }

        public int Health
        {
            get { return health; }
        }

        public int Level
        {
            get { return level; }
        }

        public int PlayerId
        {
            get { return (int) playerId; }
        }

        public bool IsDead
        {
            get { return isDead; }
        }

        public bool IsDemon
        {
            get { return isDemon; }
        }

        public int MeleeAttackDamage
        {
            get
            {
                // Falls back to 0 when levelSettings yields null for the current level. The other
                // two stat getters use the same fallback.
                if (levelSettings[level] != null)
                {
                    return (levelSettings[level].MeleeAttackDamage);
                }

                return 0;
            }
        }

        public int RangeAttackDamage
        {
            get
            {
                if (levelSettings[level] != null)
                {
                    return (levelSettings[level].RangeAttackDamage);
                }

                return 0;
            }
        }

        public int RespawnTime
        {
            get
            {
                if (levelSettings[level] != null)
                {
                    return (levelSettings[level].RespawnTime);
                }

                return 0;
            }
        }
        #endregion


        #region Setup

        private void Awake()
        {
            HandleRewired();
            InitStats();
            playerAnimationComponent = GetComponent<PlayerAnimationComponent>();
            audioSource = GetComponent<AudioSource>();
        }

        private void HandleRewired()
        {
            // Each Init overload calls this again because it can change playerId after Awake has
            // already bound the input.
            playerInput = ReInput.players.GetPlayer((int) playerId);
        }

        public void InitPlayerMainComponent(int id)
        {
            playerId = (PlayersId) id;
            var playerRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            // The modulo wraps large ids, so id 5 with 4 materials uses materials[1].
            playerRenderer.material = materials[id % materials.Length];
            HandleRewired();
        }
        
        /// <summary>
        /// Copies pmc's id and level. isDemon decides whether a heart spawns when this object is
        /// destroyed.
        /// </summary>
        public void InitPlayerMainComponent(PlayerMainComponent pmc, bool isDemon = false)
        {
            this.isDemon = isDemon;
            playerId = pmc.playerId;
            level = pmc.level;
            // Only the health lookup is capped here. With level 7 and LastLevelId 4, health comes
            // from level 4, but level stays 7 and the damage getters still index levelSettings[7].
            if (level > levelSettings.LastLevelId)
            {
                health = levelSettings[levelSettings.LastLevelId].InitialHealth;
            }
            else
            {
                health = levelSettings[level].InitialHealth;
            }
            var playerRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            playerRenderer.material = materials[(int) playerId % materials.Length];
            HandleRewired();
        }

        private void InitStats()
        {
            level = initialLevel;
            HealthReset();
        }

        private void ReduceHealth(int reduceAmount)
        {
            // Flooring at 0 lets HandleHit's equality check catch overkill: 5 health and 8 damage
            // gives 0, not -3.
            health = Mathf.Max(0, (health - reduceAmount));
        }

        public void HealthReset()
        {
            // isDead is cleared only on this branch. A null entry sets health to 0 and leaves
            // isDead as it was.
            if (levelSettings[level] != null)
            {
                health = levelSettings[level].InitialHealth;
                isDead = false;
            }
            else
            {
                health = 0;
            }
        }

        public void LevelUp(int levelIncrease = 1)
        {
            // The player is healed to the new level's initial health before GameManager is told of
            // the level-up.
            level += levelIncrease;
            HealthReset();
            GameManager.Instance.OnLevelUp();
        }
        #endregion

        public void HandleHit(int damage)
        {
            // After isDead is set, further hits are ignored, so Die runs at most once per death.
            if (!isInvincible && !isDead)
            {
                Debug.Log("Player " + playerId + " just received a damage of " + damage);
                ReduceHealth(damage);
                playerAnimationComponent.HandleHit();

                if (Health == 0)
                {
                    Die();
                    // This is set after Die returns, so GameManager.OnPlayerDied still sees IsDead
                    // as false.
                    isDead = true;
                }
            }
        }
        
        [SerializeField]
        private float destroyDelay = 3f;

        private void Die()
        {
            playerAnimationComponent.HandleDeath();
            GameManager.Instance.OnPlayerDied(this);
            StartCoroutine(DestroyAfterTime(destroyDelay));
        }

        private IEnumerator DestroyAfterTime(float time)
        {
            yield return new WaitForSeconds(time);
            // The heart spawns at the position the player has after the delay, just before the
            // object is destroyed.
            if (isDemon)
            {
                SpawnHeart();
            }
            Destroy(gameObject);
        }

        private void SpawnHeart()
        {
            var heart = Instantiate(heartPrefab, transform.position, Quaternion.identity);

            // The impulse of 4 goes along up plus right, so heartPrefab needs a Rigidbody on its
            // root.
            heart.GetComponent<Rigidbody>().AddForce((Vector3.up + Vector3.right) * 4, ForceMode.Impulse);
        }

        private void BecomeDemon()
        {
            playerAnimationComponent.HandleBecomeDemon();
        }
    }
}
