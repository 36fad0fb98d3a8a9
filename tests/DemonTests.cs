/*
 * Checks the demon rules through the Match helpers. The third level-up lights one altar flame. A
 * player who stands on the altar at the right level is swapped for a Demon clone. A lower-level
 * player on the active altar only loses health. A slain demon leaves a heart that passes the role
 * on. Each test starts a fresh match, moves a player, then steps frames so the touch is noticed.
 */
using GGJ2018;
using UnityEngine;
using Xunit;

public class DemonTests {
    [Fact]
    public void TheAltarWakesOnceAtDemonLevelAndTurnsAPlayerAtThatLevelIntoTheDemon() {
        Match.Start();
        PlayerMainComponent player = Match.Player(0);
        player.LevelUp();
        Assert.Equal(0, Match.Count("Altar Flame(Clone)"));
        player.LevelUp();
        player.LevelUp();
        Assert.Equal(1, Match.Count("Altar Flame(Clone)"));

        // Level 50 lies between the stored 10 and 100: the demon takes that level's health.
        player.LevelUp(46);
        // One frame after this move is all the test allows for the player to be swapped for the
        // demon.
        player.transform.position = Vector3.zero;
        Engine.Frame();
        PlayerMainComponent demon = Match.Player(0);
        // player.Health is read from the destroyed player, whose fields stay readable, so the
        // demon must end with that same health.
        Assert.Equal(("Demon(Clone)", true, 50, player.Health), (demon.gameObject.name, demon.IsDemon, demon.Level, demon.Health));
        Assert.Equal("red", demon.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
        Assert.Equal(new[] { "Player(Clone)", "Player(Clone)", "Player(Clone)", "Demon(Clone)" }, Match.CameraTargets.ConvertAll(t => t.gameObject.name));
        // The old player was destroyed, so it counts as null through Object's bool conversion.
        Assert.False(player);
        Assert.Null(GameObject.Find("Altar"));
    }

    [Fact]
    public void ALowerLevelPlayerEnteringTheActiveAltarTakesTenDamage() {
        Match.Start();
        Match.Player(0).LevelUp(2);
        PlayerMainComponent player = Match.Player(1);
        player.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.Equal((90, false), (player.Health, player.IsDemon));
        Assert.NotNull(GameObject.Find("Altar"));
    }

    [Fact]
    public void ADeadDemonDropsAHeartThatMakesItsToucherTheDemon() {
        Match.Start();
        Match.MakeDemon(0).HandleHit(1000);
        Engine.Run(3.1f);
        HeartComponent heart = Object.FindObjectOfType<HeartComponent>();
        PlayerMainComponent player = Match.Player(1);
        player.transform.position = heart.transform.position;
        Engine.Frame();
        Engine.Frame();

        PlayerMainComponent demon = Match.Player(1);
        Assert.True(demon.IsDemon);
        // A destroyed heart and player both count as null, which is why they can be checked with
        // Assert.False.
        Assert.False(heart);
        Assert.False(player);
        Assert.DoesNotContain(player.transform, Match.CameraTargets);
        Assert.Contains(demon.transform, Match.CameraTargets);
    }
}
