// Stand-in for Rewired's input API: plain code, not Rewired. Players 0 to 3 and the system player,
// buttons and axes by action name; the host and tests set them between frames (the pad side).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
    public static class ReInput {
        public static PlayerHelper players { get; private set; } = new PlayerHelper();

        /// <summary>
        /// Puts every pad back at rest.
        /// </summary>
        public static void Reset() {
            players = new PlayerHelper();
        }
    }

    public class PlayerHelper {
        private readonly Player[] players = { new Player(), new Player(), new Player(), new Player() };
        private readonly Player systemPlayer = new Player();

        public Player GetPlayer(int playerId) {
            return players[playerId];
        }

        public Player GetSystemPlayer() {
            return systemPlayer;
        }
    }

    public class Player {
        // The frame in which each button went down or up, counted from the next frame on.
        private readonly Dictionary<string, int> downSince = new Dictionary<string, int>();
        private readonly Dictionary<string, int> upSince = new Dictionary<string, int>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public void Press(string actionName) {
            if (!downSince.ContainsKey(actionName)) {
                downSince[actionName] = Time.frameCount + 1;
            }
        }

        public void Release(string actionName) {
            if (downSince.Remove(actionName)) {
                upSince[actionName] = Time.frameCount + 1;
            }
        }

        public void SetAxis(string actionName, float value) {
            axes[actionName] = value;
        }

        public bool GetButton(string actionName) {
            return downSince.ContainsKey(actionName);
        }

        public bool GetButtonDown(string actionName) {
            return downSince.TryGetValue(actionName, out int frame) && frame == Time.frameCount;
        }

        public bool GetButtonUp(string actionName) {
            return upSince.TryGetValue(actionName, out int frame) && frame == Time.frameCount;
        }

        public float GetAxis(string actionName) {
            return axes.TryGetValue(actionName, out float value) ? value : 0f;
        }
    }
}
