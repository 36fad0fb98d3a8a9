/*
 * Runs one match. The title shows until player 0 presses StartGame, which spawns numberOfPlayers
 * players at id-based spawn points. While running, the same button toggles pause, and each frame
 * refreshes the overlay stats and looks for a sole survivor. A winner triggers the end panel, the
 * winner's dance and the end music, then a fade and a scene reload after 8 seconds. OnPlayerDied
 * takes a player off the camera and respawns it at a random point with its level kept, after its
 * RespawnTime. OnLevelUp activates the altar once any player's level reaches DemonLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.SceneManagement;

namespace GGJ2018 {

    public class GameManager : MonoBehaviour {

        /// <summary>
        /// Set in Awake, so the last GameManager to wake is the one other code reaches.
        /// </summary>
        public static GameManager Instance;

        // References
        private SpawnerHandler spawnerHandler;
        private MultipleTargetCamera multipleTargetCamera;
        private GameObject playerParent;
        private Altar altar;

        // Input
        private Player player0;
        
        // Game state
        private bool gameIsRunning;
        private bool gameIsOver;

        // Audio
        private AudioSource audioSource;
        [Header("Audio")]
        [SerializeField] private AudioClip startAudioClip;
        [SerializeField] private AudioClip inGameAudioClip;
        [SerializeField] private AudioClip endGameAudioClip;

        // Setting
        [SerializeField] private GameObject playerPrefab;
        [SerializeField] private OverlayUI overlayUI;

        [Space]
        [Header("Settings")]
        [SerializeField] private int numberOfPlayers = 2;



        // What is the max level among players?
        public int MaxLevel {
            get {
                // Counts every PlayerMainComponent found, dead or alive, and returns 0 when there
                // are none.
                PlayerMainComponent[] pmc = GameObject.FindObjectsOfType<PlayerMainComponent>();

                int max = 0;
                for (int i = 0; i < pmc.Length; i++) {
                    max = Mathf.Max(max, pmc[i].Level);
                }
                return max;
            }
        }

        public bool GameIsRunning {
            get {
                return gameIsRunning;
            }
        }
        
        
        private void Awake() {
            Instance = this;
            spawnerHandler = GameObject.FindObjectOfType<SpawnerHandler>();
            multipleTargetCamera = GameObject.FindObjectOfType<MultipleTargetCamera>();
            altar = GameObject.FindObjectOfType<Altar>();
            // The scene needs an object with this exact name, because spawned players are parented
            // under it.
            playerParent = GameObject.Find("[Players]");

            overlayUI.ShowTitle(true);

            player0 = ReInput.players.GetPlayer(0);

            PlaySound(startAudioClip);
            
        }



        private void PlaySound(AudioClip ac) {
           audioSource = GetComponent<AudioSource>();

            // The current clip is cleared and stopped first, so passing a null clip just silences
            // the source.
            audioSource.clip = null;
            audioSource.Stop();

            if (ac != null && audioSource != null) {
                audioSource.clip = ac;
                audioSource.Play();
            }
           
        }

        private void StartGame() {
           PlaySound(inGameAudioClip);

            gameIsRunning = true;
            for (int i = 0; i < numberOfPlayers; i++) {
                // The first spawn is not random: player i goes to spawn point i modulo the number
                // of points.
                SpawnPlayerWithId(i, 1, false);
            }
        }

        // Update is called once per frame
        public void Update () {
            // Player 0's StartGame button starts the match, and once the match is running the same
            // button toggles pause; after a win it does nothing until the reload.
            if (player0.GetButtonDown("StartGame") && !gameIsRunning && !gameIsOver) {
                overlayUI.ShowTitle(false);
                overlayUI.ShowPlayerStats(true);
                StartGame();
            }

            else if (player0.GetButtonDown("StartGame") && gameIsRunning) {
                overlayUI.TogglePause();
                overlayUI.TogglePlayerStats();

                // Flips between frozen and normal time in step with the pause panel toggles above.
                Time.timeScale = Time.timeScale == 0 ? 1 : 0;
            }

            // Gathered before the running check, because the winner dance below needs this list.
            PlayerMainComponent[] pmcs = GameObject.FindObjectsOfType<PlayerMainComponent>();

            if (!gameIsRunning)
                return;

            UpdateStats();

            int winnerId = CheckWinningCondition();

            if (winnerId != -1) {

                gameIsRunning = false;
                gameIsOver = true;
                overlayUI.ShowPlayerStats(false);
                overlayUI.ShowEndGamePanel(winnerId);

                // Calling the dance of the winner
                for (int i = 0; i < pmcs.Length; i++) {
                    // Only the living player whose id matches the winner plays the dance.
                    if (!pmcs[i].IsDead && pmcs[i].PlayerId == winnerId)
                        pmcs[i].GetComponent<PlayerAnimationComponent>().HandleWin();
                }

                PlaySound(endGameAudioClip);

                StartCoroutine(RestartGameAfterSec(8f));

            }
            
        }

        // Restart game after x seconds
        private IEnumerator RestartGameAfterSec (float sec) {
            audioSource = GetComponent<AudioSource>();
            // With sec = 8 this loops 8 times, lowering the volume by 0.1 each second, 0.8 in all.
            for (int i = 0; i < sec; i++) {
                audioSource.volume -= 0.1f;
                yield return new WaitForSeconds(1f);
            }

            audioSource.clip = null;
            audioSource.Stop();

            // Reloading the current scene resets every field, including gameIsOver.
            Application.LoadLevel(Application.loadedLevel);
        }



        // Updates the stats accordingly
        public void UpdateStats () {
            PlayerMainComponent[] pmcs = GameObject.FindObjectsOfType<PlayerMainComponent>();
            overlayUI.UpdateStats(pmcs);
        }

        // When a player levels up..
        public void OnLevelUp () {
            // ActivateAltar returns early once active, so repeated level-ups past the threshold
            // are harmless.
            if (MaxLevel >= altar.DemonLevel) {
                altar.ActivateAltar();
            }
        }

        // Send player back to overview until spawner 
        public void OnPlayerDied (PlayerMainComponent deadPlayer) {
            Debug.Log("Player " + deadPlayer.PlayerId + " died!");

            // Removing from camera target
            multipleTargetCamera.RemovePlayer(deadPlayer.gameObject.transform);

            // Processing respawn
            int id = deadPlayer.PlayerId;
            // The level is kept so that the respawned player comes back at the same strength.
            int level = deadPlayer.Level;
            
            StartCoroutine(SpawnPlayerAfterTime(id, level, deadPlayer.RespawnTime));
        }

        private IEnumerator SpawnPlayerAfterTime (int id, int level, float time) {
            yield return new WaitForSeconds(time);

            // A respawn whose timer ends after the match is over is dropped.
            if (gameIsRunning)
                SpawnPlayerWithId(id, level);
        }

        // Spawns a player with its id && at random spawner || specified spawner
        public void SpawnPlayerWithId (int id, int level = 1, bool isRandom = true) {
            Transform point;
            if (isRandom)
                point = spawnerHandler.ReturnRandomSpawningPoint();
            else
                point = spawnerHandler.ReturnSpawningPointFromId(id);

            PlayerMainComponent pmc = Instantiate(playerPrefab, point.position, point.rotation, playerParent.transform).GetComponent<PlayerMainComponent>();
            pmc.InitPlayerMainComponent(id);

            // Level Processing, first instantiate the player with level 1, and then upgrade it
            if (level != 1) {
                // Players always start at level 1 and are raised from there; for example, level 4
                // becomes LevelUp(3).
                pmc.LevelUp(level - 1);
            }

            multipleTargetCamera.AddPlayer(pmc.transform);
        }

        // Checks if the game is over
        // If -1 -> no winner
        // Otherwise -> id of the winner
        public int CheckWinningCondition () {
            // Example: if the scene holds a dead id 0 and a living id 1, then nbAlive is 1 and
            // index is 1, so 1 is returned. Two living players, or none, give -1.
            PlayerMainComponent[] pmcs = GameObject.FindObjectsOfType<PlayerMainComponent>();
            int nbAlive = 0;
            int index = -1;
            for (int i = 0; i < pmcs.Length; i++) {
                nbAlive += (pmcs[i].IsDead) ? 0 : 1;
                // index keeps the id of the last living player seen, which is only meaningful when
                // exactly one is alive.
                index = (pmcs[i].IsDead) ? index : pmcs[i].PlayerId;
            }

            if (nbAlive == 1)
                return index;
            else
                return -1;
        }
    }
}
