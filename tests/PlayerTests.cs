/*
 * Tests for the player's movement, slash, shot, deflect, immunity, health and death, plus the
 * turret and the movement helper. Each test rebuilds the level through Play, drives keys and the
 * mouse, and asserts on scene objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WasdMovesAtSpeedDiagonalsNoFasterAndTheBodyAimsAtTheMouse()
    {
        Play.Start();
        // With the mouse straight below the player, the body's right axis should point down, which
        // is checked at the end.
        Input.mousePosition = new Vector3(0f, -10f);
        Input.Hold(KeyCode.W, true);
        Input.Hold(KeyCode.D, true);
        Engine.Run(1f);
        Assert.True(Level.controller.playerMovement.footstepsSource.activeSelf);
        var moved = (Vector2)Play.Player.position;
        // One second of W+D must cover 9.5 to 10 units with x equal to y. Summing two axes at 10
        // per second would reach about 14.1, so the diagonal must be normalized.
        Assert.InRange(moved.magnitude, 9.5f, 10f);
        Assert.Equal(moved.x, moved.y, 3);
        Input.Hold(KeyCode.W, false);
        Input.Hold(KeyCode.D, false);
        Engine.Run(0.1f);
        Assert.False(Level.controller.playerMovement.footstepsSource.activeSelf);
        var aim = Play.Find("Body").transform.right;
        Assert.True(aim.y < -0.9f);
    }

    [Fact]
    public void SlashHurtsWhatIsInFrontOnceACooldownAndBlocksOtherAbilities()
    {
        Play.Start();
        var creature = Play.Find("Creature2");
        // The creature is moved 1.5 units left of the player and aimed at, so the slash has it in
        // front.
        creature.transform.position = new Vector3(-1.5f, 0f);
        Play.Aim(creature);
        Play.Press(KeyCode.Mouse0);
        Assert.True(PlayerControls.player.AbilityInProgress);
        Play.Press(KeyCode.E);
        Engine.Run(0.3f);
        // No projectile after E means the running slash blocked the shot ability.
        Assert.Empty(Play.Projectiles);
        Play.Press(KeyCode.Mouse0);
        Engine.Run(0.2f);
        Play.Press(KeyCode.Mouse0);
        Engine.Run(0.1f);
        // There are three presses at about 0, 0.3 and 0.5 s. They leave the creature damaged but
        // not dead, so they must not each add a hit.
        Assert.NotNull(Play.Find("Creature2Damaged"));
        Assert.Null(Play.Find("Creature2Dead"));
    }

    [Fact]
    public void ShotLeavesTowardTheMouseHurtsWhatItReachesAndEndsOnWallsOrLifetime()
    {
        Play.Start();
        var creature = Play.Find("Creature2");
        Play.Aim(creature);
        Play.Press(KeyCode.E);
        // The shot does not exist at 0.18 s but does by 0.22 s. It appears near x = -1 and faces
        // left, toward Creature2.
        Engine.Run(0.18f);
        Assert.Empty(Play.Projectiles);
        Engine.Run(0.04f);
        var shot = Play.Projectiles.Single();
        Assert.Equal(-1f, shot.transform.position.x, 1);
        Assert.True(shot.transform.right.x < -0.99f);
        Engine.Run(0.4f);
        Play.Press(KeyCode.E);
        Play.Until(() => Play.Find("Creature2Damaged"));
        // After the hit, the shot must be gone within one second.
        Assert.True(Play.Until(() => Play.Projectiles.Length == 0, 1f));

        var walls = 0;
        // The listener counts hits through the prefab's onHit, and exactly one wall hit is
        // expected.
        PlayerControls.player.ranged.prefab.onHit.AddListener(() => walls++);
        Play.Aim(Play.Find("Wall"));
        Play.Press(KeyCode.E);
        Engine.Run(0.3f);
        Assert.True(Play.Until(() => Play.Projectiles.Length == 0));
        Assert.Equal(1, walls);

        // Aimed at empty ground, the shot is still alive after 2.9 s but gone 0.4 s later, which
        // bounds its lifetime.
        Input.mousePosition = new Vector3(0f, -50f);
        Play.Press(KeyCode.E);
        Engine.Run(2.9f);
        Assert.Single(Play.Projectiles);
        Engine.Run(0.4f);
        Assert.Empty(Play.Projectiles);
    }

    [Fact]
    public void DeflectTurnsAnEnemyShotAgainstEnemies()
    {
        Play.Start(projectileTest: true);
        // This waits for an enemy shot to pass x < 1.3, near the player. Q then deflects it, and
        // the leftmost shot must turn to travel along +x.
        Assert.True(Play.Until(() => Play.Projectiles.Any(p => p.transform.position.x < 1.3f)));
        Play.Press(KeyCode.Q);
        var shot = Play.Projectiles.OrderBy(p => p.transform.position.x).First();
        Engine.Frame();
        Assert.True(shot.transform.right.x > 0.99f);
        var creature = Play.Find("Creature2");
        creature.transform.position = shot.transform.position + new Vector3(1.5f, 0f);
        // The creature is placed 1.5 units ahead on the shot's path. The shot must end within 0.5
        // s, and the player's health stays at 5.
        Assert.True(Play.Until(() => !shot, 0.5f));
        Assert.Equal(5f, Play.Health);
    }

    [Fact]
    public void ImmunityTogglesAndBlocksDamage()
    {
        Play.Start(projectileTest: true);
        Play.Press(KeyCode.I);
        Engine.Run(3f);
        Assert.Equal(5f, Play.Health);
        Play.Press(KeyCode.I);
        Assert.True(Play.Until(() => Play.Health < 5f, 1.5f));
    }

    [Fact]
    public void HitsLowerHealthAndTheHudKillsHealAndDeathEndsTheLevel()
    {
        Play.Start(projectileTest: true);
        Assert.True(Play.Until(() => Play.Health < 5f));
        // The first hit takes 5 to 4, and the bar shows 4/5 = 0.8.
        Assert.Equal(4f, Play.Health);
        Assert.Equal(0.8f, Level.hud.healthBar.fillAmount, 3);
        Assert.Contains(PlayerControls.player.onHitSounds, s => s.isPlaying);
        // Killing the creature heals the player from 4 to 5. The two Space presses then pass the
        // dialog that kill opens.
        Play.Find("Creature2").GetComponent<HarmlessEntity>().ReceiveDamage(3f);
        Assert.Equal(5f, Play.Health);
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Space);
        // At 1 health, the next turret shot kills the player within 3 s. That brings the dead
        // sprite, a hidden weapon, the guide dialog, and then StartScene on Space.
        PlayerControls.player.hp.Set(1f);
        Assert.True(Play.Until(() => GameController.state == EGameState.END_PLAYERDIED, 3f));
        Assert.Equal("heroDead", Play.Sprite("Body"));
        Assert.False(Play.Find("Weapon").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(Play.Find("GuideDialog"));
        Play.Press(KeyCode.Space);
        Assert.Equal("StartScene", UnityEngine.SceneManagement.SceneManager.loadedScene);
    }

    [Fact]
    public void TurretFiresEveryAttackRateAtThePlayerAndLeavesItsAbilitiesFree()
    {
        Play.Start(projectileTest: true);
        Input.mousePosition = new Vector3(8f, -10f);
        // Slashing while the turret's attack runs shows that the turret does not tie up the
        // player's abilities.
        Assert.True(Play.Until(() => Play.Find("TurretRangedAnim")));
        Play.Press(KeyCode.Mouse0);
        Assert.True(PlayerControls.player.slash.slashArea.enabled);
        Assert.True(Play.Until(() => Play.Projectiles.Length == 1, 1.3f));
        Assert.Equal(-1f, Play.Projectiles[0].transform.right.x, 2);
        // The first shot heads along -x. The second comes between 0.8 and 1.2 s after the first,
        // and one of them lowers health to 4.
        Assert.False(Play.Until(() => Play.Projectiles.Length == 2, 0.8f));
        Assert.True(Play.Until(() => Play.Projectiles.Length == 2, 0.4f));
        Assert.True(Play.Until(() => Play.Health == 4f, 2f));
    }

    [Fact]
    public void MovementPlaceholderEasesHorizontalVelocityAndKeepsVertical()
    {
        // This uses only a bare object on a reset engine, with no level.
        Engine.Reset();
        var body = new GameObject("Placeholder").AddComponent<Rigidbody2D>();
        var placeholder = body.gameObject.AddComponent<MovementPlaceholder>();
        Engine.Frame();
        body.velocity = new Vector2(0f, 3f);
        // The first Move(1) gives a horizontal velocity strictly between 0.1 and 9. After 20 more
        // frames it settles near 10, while the vertical 3 is kept.
        placeholder.Move(1f);
        Assert.InRange(body.velocity.x, 0.1f, 9f);
        for (var i = 0; i < 20; i++)
        {
            Engine.Frame();
            placeholder.Move(1f);
        }
        Assert.Equal(10f, body.velocity.x, 1);
        Assert.Equal(3f, body.velocity.y);
    }
}
