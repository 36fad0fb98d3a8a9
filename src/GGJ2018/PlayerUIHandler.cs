/*
 * Per-player overlay that finds its PlayerMainComponent in a parent. Each frame it turns the info
 * canvas toward the main camera, writes level and health, and shows a player-coloured marker while
 * the player is alive. Other code drives the aiming fill through SetAimingPower and ShowAiming.
 */
using UnityEngine;
using UnityEngine.UI ;
using TMPro;

namespace GGJ2018
{
    public class PlayerUIHandler : MonoBehaviour
    {
        [SerializeField]
        private Canvas infoPanel;
        [SerializeField]
        private TMP_Text infoText;
        [SerializeField]
        private Image aimingUI;
        [SerializeField]
        private Image playerAliveImage;
        [SerializeField]
        private Color[] colors;
        PlayerMainComponent playerMain;

        void Start()
        {
            playerMain = this.GetComponentInParent<PlayerMainComponent>();
        }

        void Update()
        {
            RotateInfoPanel();
            UpdateInfoText();
            // colors is indexed by PlayerId, so it needs an entry for every id in use.
            UpdateAlive(colors[playerMain.PlayerId], !playerMain.IsDead);
        }

        private void RotateInfoPanel() {
            if (this.infoPanel == null) {
                return;
            }
            this.infoPanel.transform.LookAt(Camera.main.transform);
        }

        private void UpdateInfoText() {
            // For example, level 2 with health 80 reads "LVL 2 - HP 80".
            var info = string.Format("LVL {0} - HP {1}", playerMain.Level, playerMain.Health);
            this.infoText.text = info;
        }


        public void SetAimingPower(float power) {
            // Image clamps fillAmount to 0–1, so 0.5 fills half the gauge.
            this.aimingUI.fillAmount = power;
        }


        public  void ShowAiming(bool show) {
            // Hiding first keeps the gauge off when playerMain is not yet set, which is the case
            // before Start runs.
            aimingUI.enabled = false;

            if (aimingUI != null && playerMain != null){
                aimingUI.enabled = show;
                aimingUI.color = colors[playerMain.PlayerId];
            }
        }

        public void UpdateAlive(Color playerColor, bool alive) {
            playerAliveImage.color = playerColor;
            playerAliveImage.enabled = alive;
        }
    }
}
