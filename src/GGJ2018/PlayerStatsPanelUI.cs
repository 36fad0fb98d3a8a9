using UnityEngine;
using UnityEngine.UI;
namespace GGJ2018 {

    public class PlayerStatsPanelUI: MonoBehaviour {
        public PlayerStatsUI playerStatsUIPrefab;
        public Color[] playerColors;

        public void CreatePanels() {
            // Four panels are created in child order, so child index equals PlayerId for ids 0 to
            // 3.
            for (int i = 0; i < 4; i++) {
                Instantiate(playerStatsUIPrefab, Vector3.zero, Quaternion.identity, this.gameObject.transform);
            }
        }

        public void Awake() {
            this.CreatePanels();
        }

        public void UpdateStats(PlayerMainComponent[] playerMainComponents) {
            for (int i = 0; i < playerMainComponents.Length; i++) {
                // Looks up the panel by PlayerId, not by array position, so players may be passed
                // in any order.
                var playerUI = this.transform.GetChild(playerMainComponents[i].PlayerId).GetComponent<PlayerStatsUI>();
                playerUI.UpdateStats(playerMainComponents[i], playerColors[playerMainComponents[i].PlayerId]);
            }
        }
    }

    /// <summary>
    /// Fills one player's row; the death panel shows only while that player is dead.
    /// </summary>
    public class PlayerStatsUI : MonoBehaviour {
        [SerializeField]
        private Text playerIdLabel;
        [SerializeField]
        private Text LvlLabel;
        [SerializeField]
        private Text HpLabel;
        [SerializeField]
        private Text MeleeLabel;
        [SerializeField]
        private Text RangeLabel;
        [SerializeField]
        private GameObject deathPanel;

        public void UpdateStats(PlayerMainComponent pmc, Color playerColor) {
            this.playerIdLabel.text = string.Format("Player {0}", pmc.PlayerId + 1);
            this.playerIdLabel.color = playerColor;
            this.LvlLabel.text = string.Format("LVL {0}", pmc.Level);
            this.HpLabel.text = string.Format("HP {0}", pmc.Health);
            this.MeleeLabel.text = string.Format("Melee {0}", pmc.MeleeAttackDamage);
            this.RangeLabel.text = string.Format("Range {0}", pmc.RangeAttackDamage);
            this.deathPanel.SetActive(pmc.IsDead);
        }
    }

}
