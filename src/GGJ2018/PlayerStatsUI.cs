using UnityEngine;
using UnityEngine.UI;
namespace GGJ2018 {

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
