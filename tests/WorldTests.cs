/*
 * Tests the archer, the boss, the creatures and the exit in a built level. Input is driven through
 * Play, and the tests assert on positions, health, game state, sprites and the kill counter.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void ArcherWaitsClosesInFiresUnderItsCooldownAndChasesBehindTheWall()
    {
        Play.Start();
        var archer = Play.Find("Archer").transform;
        Engine.Run(1f);
        // While the player is far away, the archer holds at x = 12 for a second.
        Assert.Equal(12f, archer.position.x);
        Play.Hold(0.6f, KeyCode.D);
        Engine.Run(2f);
        // After the player walks right, the archer closes to just over 5 units and has not fired
        // yet.
        Assert.InRange(Vector2.Distance(archer.position, Play.Player.position), 5.001f, 5.1f);
        Assert.Equal(5f, Play.Health);
        Play.Hold(0.1f, KeyCode.D);
        Engine.Run(3f);
        // After the player steps a little closer, 3 s bring health from 5 to 3.
        Assert.Equal(3f, Play.Health);
        Engine.Run(0.5f);
        Play.Press(KeyCode.Escape);
        Engine.Run(1f);
        // One second into the pause, no projectiles are left.
        Assert.Empty(Play.Projectiles);
        Level.controller.Resume();
        Play.Hold(0.5f, KeyCode.W);
        var distance = Vector2.Distance(archer.position, Play.Player.position);
        Engine.Run(1f);
        // After the player walks up, the archer must close by more than 2 units in one second. No
        // further hit may land.
        Assert.True(Vector2.Distance(archer.position, Play.Player.position) < distance - 2f);
        Assert.Equal(3f, Play.Health);
    }

    [Fact]
    public void KilledEnemyLiesDeadWithoutColliderStopsAndHealsThePlayer()
    {
        Play.Start();
        var archer = Play.Find("Archer");
        // Health starts at 3, so the heal on the kill shows as 3.5. Two shots 0.6 s apart kill the
        // archer.
        PlayerControls.player.hp.Set(3f);
        Play.Aim(archer);
        Play.Press(KeyCode.E);
        Engine.Run(0.6f);
        Play.Press(KeyCode.E);
        Assert.True(Play.Until(() => Play.Sprite("Archer") == "archerDead"));
        // The dead archer's collider is off, and it stays at x = 12 while the player walks toward
        // it.
        Assert.False(archer.GetComponent<Collider2D>().enabled);
        Assert.Equal(3.5f, Play.Health);
        Play.Hold(1f, KeyCode.D);
        Assert.Equal(12f, archer.transform.position.x);
    }

    [Fact]
    public void BossDeathOpensTheExitAndPlaysItsDialogThenPlayGoesOn()
    {
        Play.Start();
        Play.Aim(Play.Find("Boss"));
        for (var i = 0; i < 3; i++)
        {
            Play.Press(KeyCode.E);
            Engine.Run(0.6f);
        }
        // Three shots at the boss bring BOSS_DIED, the exit and the hero's line, with time stopped
        // until the dialog is skipped.
        Assert.True(Play.Until(() => GameController.state == EGameState.BOSS_DIED));
        Assert.NotNull(Play.Find("SceneExit"));
        Assert.Equal("Their leader is down.", Play.Find("HeroDialog").GetComponent<SingleDialog>().text.text);
        Assert.Equal(0f, Time.timeScale);
        Play.SkipDialog();
        Assert.Equal(EGameState.FIRST_TEST, GameController.state);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CreaturesRoamFleeShowDamageAndTheirDeathsAreCountedOnce()
    {
        Play.Start();
        Engine.Run(5f);
        for (var i = 0; i < 3; i++)
            Assert.InRange(Vector2.Distance(Play.Find("Creature" + (i + 1)).transform.position, new Vector2(-5f, 3f * (i - 1))), 0f, 1.01f);
        var creature = Play.Find("Creature2").GetComponent<HarmlessEntity>();
        var distance = Vector2.Distance(creature.transform.position, Play.Player.position);
        creature.ReceiveDamage(1f);
        Engine.Run(2f);
        // One damage makes the creature flee, adding more than 1.9 units of distance in 2 s.
        Assert.True(Vector2.Distance(creature.transform.position, Play.Player.position) > distance + 1.9f);
        creature.ReceiveDamage(1f);
        Assert.Null(Play.Find("Creature2Healthy"));
        // The second damage swaps the Healthy object for the Damaged one.
        Assert.NotNull(Play.Find("Creature2Damaged"));
        PlayerControls.player.hp.Set(3f);
        creature.ReceiveDamage(1f);
        Assert.NotNull(Play.Find("Creature2Dead"));
        Assert.Null(Play.Find("Creature2Damaged"));
        // The third damage kills the creature and heals the player from 3 to 4.
        Assert.Equal(4f, Play.Health);
        Assert.Equal(EGameState.HARMLESS_KILLED, GameController.state);
        creature.ReceiveDamage(1f);
        // Damaging the dead creature again leaves the counter at 1.
        Assert.Equal("1", Level.hud.harmlessCounter.text);
        Play.SkipDialog();
        Play.Find("Creature1").GetComponent<HarmlessEntity>().ReceiveDamage(3f);
        Assert.Equal("2", Level.hud.harmlessCounter.text);
        Assert.Equal(EGameState.FIRST_TEST, GameController.state);
    }

    [Theory]
    [InlineData(1, EGameState.END_GOOD, "You spared the creatures. The forest thanks you.")]
    [InlineData(2, EGameState.END_BAD, "Too many creatures died by your hand.")]
    public void WalkingIntoTheOpenExitEndsByHowManyCreaturesDied(int killed, EGameState ending, string line)
    {
        Play.Start();
        for (var i = 0; i < killed; i++)
        {
            Play.Find("Creature" + (i + 1)).GetComponent<HarmlessEntity>().ReceiveDamage(3f);
            Play.SkipDialog();
        }
        Play.Hold(0.8f, KeyCode.S);
        // Walking onto the exit before the boss dies leaves the state at FIRST_TEST.
        Assert.Equal(EGameState.FIRST_TEST, GameController.state);
        Play.Find("Boss").GetComponent<AIMovement>().ReceiveDamage(3f);
        Play.SkipDialog();
        // After the boss dies, W for 0.2 s then S for 0.3 s ends 0.1 s of walking further down
        // than before. One kill must give the good ending and two the bad one.
        Play.Hold(0.2f, KeyCode.W);
        Play.Hold(0.3f, KeyCode.S);
        Assert.Equal(ending, GameController.state);
        Assert.Equal(line, Play.Find("GuideDialog").GetComponent<SingleDialog>().text.text);
        Play.SkipDialog();
        Assert.Equal("StartScene", UnityEngine.SceneManagement.SceneManager.loadedScene);
    }
}
