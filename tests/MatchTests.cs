using GGJ2018;
using UnityEngine;
using Xunit;

public class MatchTests {
    [Fact]
    public void StartGameLeavesTheTitleAndSpawnsEachPlayerAtItsPoint() {
        Match.Load();
        AudioSource music = Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>();
        Assert.True(MatchScene.Title.activeSelf);
        Assert.Equal("Title Music", music.clip.name);

        Match.Tap(0, "StartGame");

        Assert.False(MatchScene.Title.activeSelf);
        Assert.True(MatchScene.Stats.activeSelf);
        Assert.Equal("Battle Music", music.clip.name);
        Assert.True(music.isPlaying);
        Transform spawner = GameObject.Find("SpawnerHandler").transform;
        MultipleTargetCamera camera = Object.FindObjectOfType<MultipleTargetCamera>();
        for (int id = 0; id < 4; id++) {
            Assert.Equal(spawner.GetChild(id).position, Match.Player(id).transform.position);
            Assert.Contains(Match.Player(id).transform, camera.targets);
        }
    }
}
