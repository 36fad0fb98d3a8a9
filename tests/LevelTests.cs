using GGJ2018;
using Xunit;

public class LevelTests {
    [Fact]
    public void StoredLevelsAreAsStoredAndLevelsBetweenAreInterpolatedAndTruncated() {
        Match.Start();
        PlayerMainComponent player = Match.Player(0);

        player.HandleHit(30);
        player.LevelUp(9);
        Assert.Equal((10, 280, 125, 60, 5), (player.Level, player.Health, player.MeleeAttackDamage, player.RangeAttackDamage, player.RespawnTime));

        // Level 11 lies between the stored 10 (melee 125) and 100 (melee 1000): 134.72 gives 134.
        player.LevelUp();
        Assert.Equal((11, 299, 134, 64, 5), (player.Level, player.Health, player.MeleeAttackDamage, player.RangeAttackDamage, player.RespawnTime));

        // Past the last stored level, 100, a level has no setting, and its damage reads 0.
        player.LevelUp(90);
        Assert.Equal((101, 0, 0, 0), (player.Level, player.MeleeAttackDamage, player.RangeAttackDamage, player.RespawnTime));
    }
}
