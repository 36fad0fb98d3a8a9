/*
 * Each test rebuilds the match through Match.Load or Match.Start, then drives it with pad taps,
 * direct hits and whole engine frames. It then checks the screens, music, spawning, camera, HUD
 * and win check. Load resets input and sets Time.timeScale back to 1, which matters because these
 * globals are shared between tests and the pause test leaves time stopped.
 */
using System.Linq;
using GGJ2018;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests {
    [Fact]
    public void StartGameLeavesTheTitleAndSpawnsEachPlayerAtItsPoint() {
        Match.Load();
        // The same AudioSource switches between title, battle and victory clips, so one reference
        // follows the music through the match.
        AudioSource music = Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>();
        Assert.True(MatchScene.Title.activeSelf);
        Assert.Equal("Title Music", music.clip.name);

        // Tap holds the button for one frame and releases it in the next, so the match has started
        // by the time Tap returns.
        Match.Tap(0, "StartGame");

        Assert.False(MatchScene.Title.activeSelf);
        Assert.True(MatchScene.Stats.activeSelf);
        Assert.Equal("Battle Music", music.clip.name);
        Assert.True(music.isPlaying);
        Transform spawner = GameObject.Find("SpawnerHandler").transform;
        for (int id = 0; id < 4; id++) {
            Assert.Equal(spawner.GetChild(id).position, Match.Player(id).transform.position);
            Assert.Contains(Match.Player(id).transform, Match.CameraTargets);
        }
    }

    [Fact]
    public void SpawnPointsWrapAroundTheIds() {
        Match.Load();
        SpawnerHandler spawner = Object.FindObjectOfType<SpawnerHandler>();
        // Id 5 gets the very same Transform as id 1, so ids past the last spawn point wrap back
        // round.
        Assert.Same(spawner.ReturnSpawningPointFromId(1), spawner.ReturnSpawningPointFromId(5));
    }

    [Fact]
    public void StartGameDuringTheMatchPausesAndResumes() {
        Match.Start();
        // Once the match runs, a StartGame tap opens the pause screen and stops time instead of
        // starting anew.
        Match.Tap(0, "StartGame");
        float pausedAt = Time.time;
        // With timeScale at 0, a full second of frames leaves Time.time where it was.
        Engine.Run(1f);
        Assert.Equal((true, false, 0f, pausedAt), (MatchScene.Pause.activeSelf, MatchScene.Stats.activeSelf, Time.timeScale, Time.time));

        Match.Tap(0, "StartGame");
        Assert.Equal((false, true, 1f), (MatchScene.Pause.activeSelf, MatchScene.Stats.activeSelf, Time.timeScale));
    }

    [Fact]
    public void ADeadPlayerLeavesTheCameraAndRespawnsWithItsLevel() {
        Match.Start();
        PlayerMainComponent player = Match.Player(1);
        player.LevelUp();
        // At level 2 the player has 120 health, so 500 kills it outright.
        player.HandleHit(500);
        Assert.True(player.IsDead);
        Assert.Equal("Die", Match.Animation(player));
        Assert.DoesNotContain(player.transform, Match.CameraTargets);

        // Level 2 respawns after 2 s, with level 2's health; the body goes at 3 s.
        Engine.Run(2.1f);
        PlayerMainComponent respawned = Match.Player(1);
        Assert.Equal((2, 120), (respawned.Level, respawned.Health));
        // The respawn lands on any of the four spawn points, not necessarily the one it started
        // on.
        Assert.Contains(respawned.transform.position, Enumerable.Range(0, 4).Select(i => GameObject.Find("SpawnerHandler").transform.GetChild(i).position));
        Assert.Contains(respawned.transform, Match.CameraTargets);
        // A destroyed Unity object converts to false, so these check that the body is still there
        // at 2.1 s and gone by 3.1 s.
        Assert.True(player);
        Engine.Run(1f);
        Assert.False(player);
    }

    [Fact]
    public void TheLastPlayerAliveWinsDancesAndTheMatchRestarts() {
        Match.Start();
        // Killing ids 0 to 2 leaves id 3, which the end screen names Player 4.
        for (int id = 0; id < 3; id++) {
            Match.Player(id).HandleHit(1000);
        }
        Engine.Frame();
        AudioSource music = Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>();
        Assert.False(MatchScene.Stats.activeSelf);
        Assert.Equal("Player 4 won!", MatchScene.End.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal("Dance", Match.Animation(Match.Player(3)));
        Assert.Equal("Victory Music", music.clip.name);

        // StartGame on the end screen starts no second match: the winner and three bodies stay.
        Match.Tap(0, "StartGame");
        Assert.Equal((false, 4), (MatchScene.Stats.activeSelf, Match.Count("Player(Clone)")));

        // At 7.9 s the music has faded to volume 0.2 with the end screen still up; by 8.1 s the
        // title is back with its own music.
        Engine.Run(7.9f);
        Assert.Equal(0.2f, music.volume, 3);
        Assert.True(MatchScene.End.activeSelf);
        Engine.Run(0.2f);
        Assert.True(MatchScene.Title.activeSelf);
        Assert.Equal("Title Music", Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void TheWinCheckCountsOnlyTheLivingAndNeedsExactlyOne() {
        Match.Start();
        // The check gives -1 with four or two alive, the survivor's id 3 with exactly one alive,
        // and -1 again with none.
        Assert.Equal(-1, GameManager.Instance.CheckWinningCondition());
        Match.Player(0).HandleHit(1000);
        Match.Player(1).HandleHit(1000);
        Assert.Equal(-1, GameManager.Instance.CheckWinningCondition());
        Match.Player(2).HandleHit(1000);
        Assert.Equal(3, GameManager.Instance.CheckWinningCondition());
        Match.Player(3).HandleHit(1000);
        Assert.Equal(-1, GameManager.Instance.CheckWinningCondition());
    }

    [Fact]
    public void TheCameraFollowsTheCentreOfTheLivingAndWidensAsTheySpread() {
        Match.Start();
        // After 5 s the players have spread out; killing ids 0 and 2 moves the camera to x 4 over
        // the two survivors and narrows its view by more than a degree.
        Engine.Run(5f);
        Camera camera = Camera.main;
        Assert.Equal(new Vector3(0f, 10.5f, -8f), camera.transform.position);
        float spreadView = camera.fieldOfView;

        Match.Player(0).HandleHit(1000);
        Match.Player(2).HandleHit(1000);
        Engine.Run(1f);
        Assert.Equal(new Vector3(4f, 10.5f, -8f), camera.transform.position);
        Assert.True(camera.fieldOfView < spreadView - 1f);
    }

    [Fact]
    public void TheHudShowsARowPerPlayerAndInfoOverEachPlayer() {
        Match.Start();
        PlayerMainComponent player = Match.Player(1);
        player.HandleHit(30);
        Engine.Frame();
        // Row 1 belongs to id 1: children 0 to 4 hold its texts, and child 5 stays hidden until
        // the player dies.
        Transform row = MatchScene.Stats.transform.GetChild(1);
        Transform ui = player.GetComponentInChildren<PlayerUIHandler>().transform;
        Image alive = ui.GetChild(2).GetComponent<Image>();
        Assert.Equal(new[] { "Player 2", "LVL 1", "HP 70", "Melee 35", "Range 15" }, Enumerable.Range(0, 5).Select(i => row.GetChild(i).GetComponent<Text>().text));
        Assert.Equal(MatchScene.Colors[1], row.GetChild(0).GetComponent<Text>().color);
        Assert.False(row.GetChild(5).gameObject.activeSelf);
        Assert.Equal("LVL 1 - HP 70", player.GetComponentInChildren<TMP_Text>().text);
        // The label faces the camera: its forward matches the direction from it to the camera
        // within 0.01.
        Assert.True(((Camera.main.transform.position - ui.GetChild(0).position).normalized - ui.GetChild(0).forward).magnitude < 0.01f);
        Assert.Equal((true, MatchScene.Colors[1]), (alive.enabled, alive.color));

        player.HandleHit(1000);
        Engine.Frame();
        Assert.True(row.GetChild(5).gameObject.activeSelf);
        Assert.False(alive.enabled);
    }

    [Fact]
    public void TheControlsPopupGoesAfterFiveSecondsOrOnStart() {
        Match.Load();
        // The controls popup is destroyed between 4.9 s and 5.1 s after loading, or in the frame a
        // system player's Start press arrives.
        Engine.Run(4.9f);
        Assert.True(MatchScene.Controls);
        Engine.Run(0.2f);
        Assert.False(MatchScene.Controls);

        Match.Load();
        ReInput.players.GetSystemPlayer().Press("Start");
        Engine.Frame();
        Assert.False(MatchScene.Controls);
    }
}
