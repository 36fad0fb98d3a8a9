/*
 * Shows and hides the title, pause, player-stats and end-game panels set in the inspector, and
 * passes stat refreshes on to the PlayerStatsPanelUI on the stats panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GGJ2018 {
    public class OverlayUI : MonoBehaviour {
        [SerializeField]
        private GameObject titleScreen;
        [SerializeField]
        private GameObject pauseScreen;
        [SerializeField]
        private GameObject playerStatsPanel;
        [SerializeField]
        private GameObject endGamePanel;

        public void ShowTitle(bool show){
            this.titleScreen.SetActive(show);
        }

        public void ShowPause(bool show) {
            this.pauseScreen.SetActive(show);
        }

        public void TogglePause() {
            // Toggling reads activeSelf, so it flips the panel's own flag even when a parent is
            // inactive.
            this.pauseScreen.SetActive(!this.pauseScreen.activeSelf);
        }

        public void ShowPlayerStats(bool show) {
            this.playerStatsPanel.SetActive(show);
        }

        public void TogglePlayerStats() {
            this.playerStatsPanel.SetActive(!this.playerStatsPanel.activeSelf);
        }

        public void UpdateStats(PlayerMainComponent[] playerMainComponents) {
            this.playerStatsPanel.GetComponent<PlayerStatsPanelUI>().UpdateStats(playerMainComponents);
        }

        public void ShowEndGamePanel(int winningPlayerId) {
            this.endGamePanel.SetActive(true);
            // Ids are zero-based, so winningPlayerId 0 shows "Player 1 won!". The text must sit on
            // the panel's first child.
            this.endGamePanel.transform.GetChild(0).GetComponent<TMP_Text>().text = "Player " + (winningPlayerId + 1) + " won!" ;
        }

    }
}
