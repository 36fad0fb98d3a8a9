/*
 * Checks spawned effects: a melee tap leaves one Spark clone that is gone between 0.9 and 1.1
 * seconds, and Shoot adds a particle as the player's last child at the chosen point.
 */
using GGJ2018;
using Invasion;
using UnityEngine;
using Xunit;

public class EffectTests {
    [Fact]
    public void SelfDestructRemovesASparkAfterItsDelay() {
        Match.Start();
        Match.Tap(0, "MeleeAttack");
        Engine.Run(0.9f);
        Assert.Equal(1, Match.Count("Spark(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(0, Match.Count("Spark(Clone)"));
    }

    [Fact]
    public void ShootSpawnsParticleIAtPointIUnderTheChosenParentAndNothingOutOfRange() {
        Match.Start();
        Transform player = Match.Player(0).transform;
        ParticleAnimationEvent particleEvents = player.GetComponentInChildren<ParticleAnimationEvent>();
        particleEvents.Shoot(1);
        Transform spark = player.GetChild(player.childCount - 1);
        Assert.Equal("Spark(Clone)", spark.gameObject.name);
        // Point 1 lies at the player's third child here.
        Assert.Equal(player.GetChild(2).position, spark.position);

        particleEvents.Shoot(3);
        particleEvents.Set("particlePrefabs", new GameObject[] { null });
        particleEvents.Shoot(0);
        // Only the spark from Shoot(1) is left: index 3 is out of range, and index 0 now holds
        // null.
        Assert.Equal(1, Match.Count("Spark(Clone)"));
    }
}
