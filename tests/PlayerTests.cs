/*
 * Each test starts a fresh match, sets stick axes and buttons on Rewired players directly, and
 * runs engine frames to check moving, aiming, dodging, melee, charged shots and the demon's
 * special. FaceToFace and ChargeAShot build the two shared setups.
 */
using GGJ2018;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests {
    [Fact]
    public void SticksMoveAndAimRelativeToTheCameraAndDodgeGoesAhead() {
        Match.Start();
        PlayerMainComponent player = Match.Player(0);
        Player pad = ReInput.players.GetPlayer(0);
        pad.SetAxis("LeftStickVertical", 1f);
        Engine.Run(0.5f);
        Vector3 moved = player.transform.position;
        Assert.Equal((-4f, 0.5f), (moved.x, moved.y));
        Assert.InRange(moved.z, 5.8f, 6f);
        Assert.True(player.GetComponentInChildren<Animator>().GetFloat("Forward") > 0.9f);

        pad.SetAxis("LeftStickVertical", 0f);
        // A second of right stick to the right turns the player to face +x exactly.
        pad.SetAxis("RightStickHorizontal", 1f);
        Engine.Run(1f);
        Assert.Equal(Vector3.right, player.transform.forward);

        Vector3 before = player.transform.position;
        Match.Tap(0, "Dodge");
        Assert.Equal(before + new Vector3(3f, 0f, 0f), player.transform.position);

        // Killed in the frame after a dodge, the player dodges once and not again.
        pad.Press("Dodge");
        Engine.Frame();
        player.HandleHit(1000);
        Engine.Run(1f);
        // The first dodge gave 3 and the held press adds one more 3, so the player ends 6 units
        // along x from before.
        Assert.Equal(before.x + 6f, player.transform.position.x, 3);
    }

    [Fact]
    public void ADodgeIsBlockedBySomethingWithinDodgeDistance() {
        Match.Start();
        PlayerMainComponent player = Match.Player(0);
        // Facing +x from here, something lies within the 3-unit dodge distance, so the dodge
        // leaves the player where it was.
        player.transform.position = new Vector3(1.5f, 0.5f, 4f);
        ReInput.players.GetPlayer(0).SetAxis("RightStickHorizontal", 1f);
        Engine.Run(1f);
        Match.Tap(0, "Dodge");
        Assert.Equal(new Vector3(1.5f, 0.5f, 4f), player.transform.position);
    }

    /// <summary>
    /// Player 0 is placed at x 2.5 and turned 90° about y to face +x, with player 1 within melee
    /// reach.
    /// </summary>
    private static (PlayerMainComponent, PlayerMainComponent) FaceToFace() {
        Match.Start();
        PlayerMainComponent attacker = Match.Player(0);
        attacker.transform.position = new Vector3(2.5f, 0.5f, 4f);
        attacker.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        return (attacker, Match.Player(1));
    }

    [Fact]
    public void MeleeHitsThePlayerInFrontHalfASecondLaterOncePerSwing() {
        (PlayerMainComponent attacker, PlayerMainComponent victim) = FaceToFace();
        Match.Tap(0, "MeleeAttack");
        // Nothing lands by 0.45 s; the loop then steps frames until the hit, capped so that a hit
        // that never comes fails the assert instead of looping forever. Level-1 melee does 35,
        // leaving 65.
        Engine.Run(0.45f);
        Assert.Equal(100, victim.Health);
        while (victim.Health == 100 && Time.frameCount < 10000) {
            Engine.Frame();
        }
        Assert.Equal(65, victim.Health);

        // The blow flings the victim ahead for one physics step: 100 / 60 units.
        Vector3 hitAt = victim.transform.position;
        Engine.Frame();
        Assert.Equal(hitAt.x + 100f / 60f, victim.transform.position.x, 3);

        // Out of the swing and back in while it lasts: no second hit.
        victim.transform.position = hitAt + new Vector3(5f, 0f, 0f);
        Engine.Frame();
        victim.transform.position = hitAt;
        Engine.Run(0.2f);
        Assert.Equal(65, victim.Health);
    }

    [Fact]
    public void AKillingBlowLevelsTheAttackerUpByTheVictimsLevel() {
        (PlayerMainComponent attacker, PlayerMainComponent victim) = FaceToFace();
        // LevelUp(2) makes the victim level 3, and after 120 damage one swing kills it, so the
        // attacker goes from level 1 to 1 + 3 = 4.
        victim.LevelUp(2);
        victim.HandleHit(120);
        Match.Tap(0, "MeleeAttack");
        Engine.Run(0.7f);
        Assert.True(victim.IsDead);
        Assert.Equal(4, attacker.Level);
    }

    /// <summary>
    /// Player 3 aims right, at Player 4, and charges a shot for 0.5 s.
    /// </summary>
    private static Player ChargeAShot() {
        Match.Start();
        Player pad = ReInput.players.GetPlayer(2);
        pad.SetAxis("RightStickHorizontal", 1f);
        pad.Press("RangeAttack");
        Engine.Run(0.5f);
        return pad;
    }

    [Fact]
    public void ReleasingAChargedShotFiresABigBulletThatStopsAtItsTarget() {
        Player pad = ChargeAShot();
        // After 0.5 s the charge bar is full but no bullet exists yet, because holding the button
        // only charges.
        Assert.Equal(1f, Match.Player(2).GetComponentInChildren<Image>().fillAmount);
        Assert.Equal(0, Match.Count("Bullet(Clone)"));

        pad.Release("RangeAttack");
        Engine.Run(0.5f);
        Bullet bullet = Object.FindObjectOfType<Bullet>();
        Vector3 stoppedAt = bullet.transform.position;
        // A level-1 shot does 15, leaving 85; the charged bullet is scaled 1.5 on each axis and
        // stays put after hitting.
        Assert.Equal(85, Match.Player(3).Health);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), bullet.transform.localScale);
        Engine.Run(0.2f);
        Assert.Equal(stoppedAt, bullet.transform.position);
    }

    [Fact]
    public void LosingTheAimWhileChargingFiresAtOnce() {
        Player pad = ChargeAShot();
        // Dropping the stick to zero while the button is still held fires the shot in the next
        // frame.
        pad.SetAxis("RightStickHorizontal", 0f);
        Engine.Frame();
        Assert.Equal("RangeAttack", Match.Animation(Match.Player(2)));
        Engine.Run(0.5f);
        Assert.Equal(85, Match.Player(3).Health);
    }

    [Fact]
    public void TheDemonsSpecialHurtsOthersWithinThreeUnitsAndAnyoneElsesOnlyAnimates() {
        Match.Start();
        // Player 0 is no demon yet, so its special only plays the animation and player 1 keeps 100
        // health.
        Match.Player(1).transform.position = new Vector3(-2f, 0.5f, 4f);
        Match.Tap(0, "SpecialAttack");
        Assert.Equal("SpecialAttack", Match.Animation(Match.Player(0)));
        Assert.Equal(100, Match.Player(1).Health);

        // As the demon, player 0 takes 70 from player 1, who stands within three units, while
        // player 2, farther off, is untouched.
        Match.MakeDemon(0);
        Match.Player(1).transform.position = new Vector3(2f, 0.5f, 0f);
        Match.Tap(0, "SpecialAttack");
        Assert.Equal(30, Match.Player(1).Health);
        Assert.Equal(100, Match.Player(2).Health);
    }
}
