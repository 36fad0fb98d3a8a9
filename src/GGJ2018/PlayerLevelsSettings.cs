/*
 * Holds per-level stats as an asset. The indexer returns a stored LevelSetting on an exact LevelId
 * match, or builds a new one interpolated from the two stored neighbours. LevelSetting carries
 * five serialized integers that are set in the inspector and read through getters.
 */
using UnityEngine;

namespace GGJ2018 {
    [CreateAssetMenu(menuName = "Player Levels Settings")]
    public class PlayerLevelsSettings : ScriptableObject {
        [SerializeField] private LevelSetting[] levelSettings;
        /// <summary>
        /// Entries must be sorted by ascending LevelId. An exact match is returned as stored, other
        /// levels between the first and last LevelId are interpolated between their neighbours, and
        /// a level outside them has no setting: null.
        /// </summary>
        public LevelSetting this[int i] {
            get {
                // 0 doubles as "not found". Example with stored ids 1, 5, 10: i = 0 breaks at j =
                // 0 and gives null. i = 11 never breaks and gives null. i = 3 stops at j = 1, and
                // entries 0 and 1 are blended.
                int upperBound = 0;

                for (int j = 0; j < levelSettings.Length; j++) {
                    if (levelSettings[j].LevelId == i)
                        return levelSettings[j];

                    else if (levelSettings[j].LevelId > i) {
                        upperBound = j;
                        break;
                    }
                }

                if (upperBound == 0)
                    return null;

                return new LevelSetting(levelSettings[upperBound - 1], levelSettings[upperBound], i);
            }
        }

        public int Length {
            get {
                return levelSettings.Length;
            }
        }

        /// <summary>
        /// The highest stored LevelId.
        /// </summary>
        public int LastLevelId {
            get {
                // Reads the last entry, so an empty array throws here.
                return levelSettings[levelSettings.Length - 1].LevelId;
            }
        }
    }

    [System.Serializable]
    public class LevelSetting {
        [SerializeField] private int levelId;
        [SerializeField] private int initialHealth;
        [SerializeField] private int meleeAttackDamage;
        [SerializeField] private int rangeAttackDamage;
        [SerializeField] private int respawnTime;

        // Interpolates a setting between two known levels
        public LevelSetting(LevelSetting lowerBound, LevelSetting upperBound, int id) {
            // The float interval keeps the division below from being an integer division. Through
            // the indexer the lower id is less than id, which is less than the upper id, so the
            // interval is positive and the ratio lies between 0 and 1.
            float interval = upperBound.levelId - lowerBound.levelId;
            float ratio = (id - lowerBound.levelId) / interval;

            levelId = id;
            // Example: health 100 at level 1 and 200 at level 5 gives ratio 0.5 for level 3, so
            // health is 150. The int cast truncates toward zero, so respawn 10 to 5 at ratio 0.25
            // gives -1.25, then -1, then 9.
            initialHealth = (int)((upperBound.initialHealth - lowerBound.initialHealth) * ratio) + lowerBound.initialHealth;
            meleeAttackDamage = (int)((upperBound.meleeAttackDamage - lowerBound.meleeAttackDamage) * ratio) + lowerBound.meleeAttackDamage;
            rangeAttackDamage = (int)((upperBound.rangeAttackDamage - lowerBound.rangeAttackDamage) * ratio) + lowerBound.rangeAttackDamage;
            respawnTime = (int)((upperBound.respawnTime - lowerBound.respawnTime) * ratio) + lowerBound.respawnTime;
        }

        // Getters without setter
        public int LevelId {
            get {
                return levelId;
            }
        }

        public int InitialHealth {
            get {
                return initialHealth;
            }
        }

        public int MeleeAttackDamage {
            get {
                return meleeAttackDamage;
            }
        }

        public int RangeAttackDamage {
            get {
                return rangeAttackDamage;
            }
        }

        public int RespawnTime {
            get {
                return respawnTime;
            }
        }
    }
}
