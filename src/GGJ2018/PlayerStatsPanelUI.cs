/*
 * Spawns four stat widgets under itself in Awake and refreshes them later, pairing each player
 * with the child whose index equals its PlayerId and colouring it from playerColors by the same
 * id.
 */
using UnityEngine;
namespace GGJ2018 {

    public class PlayerStatsPanelUI: MonoBehaviour {
        public PlayerStatsUI playerStatsUIPrefab;
        public Color[] playerColors;

        public void CreatePanels() {
            for (int i = 0; i < 4; i++) {
                Instantiate(playerStatsUIPrefab, Vector3.zero, Quaternion.identity, this.gameObject.transform);
            }
        }

        public void Awake() {
            this.CreatePanels();
        }

        public void UpdateStats(PlayerMainComponent[] playerMainComponents) {
            for (int i = 0; i < playerMainComponents.Length; i++) {
                // Each PlayerId must lie within 0–3 and within playerColors. Widgets for players
                // missing from the array keep their old values.
                var playerUI = this.transform.GetChild(playerMainComponents[i].PlayerId).GetComponent<PlayerStatsUI>();
                playerUI.UpdateStats(playerMainComponents[i], playerColors[playerMainComponents[i].PlayerId]);
            }
        }
    }

}
