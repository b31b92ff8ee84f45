/*
 * Tests the opening dialog, the dialog file's line format, a missing file, and the pause menu.
 * Each test drives input through Play and asserts on game state, time scale and the dialog
 * objects.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// This gives null when that speaker's dialog object is not found.
    /// </summary>
    static string Shown(string speaker) => Play.Find(speaker + "Dialog")?.GetComponent<SingleDialog>().text.text;

    [Fact]
    public void LevelOpensOnTheStartingDialogAndPlayBeginsAfterIt()
    {
        Play.Start(skipDialog: false);
        Assert.Equal(EGameState.STARTING_DIALOG, GameController.state);
        // While the opening dialog runs, time is stopped and player movement is off.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Level.controller.playerMovement.enabled);
        Assert.Equal("Wake up. The forest is full of archers.", Shown("Guide"));
        // Mouse0 advances the dialog as well as Space does, and the guide's box closes when the
        // hero speaks.
        Play.Press(KeyCode.Mouse0);
        Assert.Equal("What can I do?", Shown("Hero"));
        Assert.Null(Shown("Guide"));
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Space);
        Assert.Equal(EGameState.FIRST_TEST, GameController.state);
        Assert.Equal(1f, Time.timeScale);
        // Half a second of D must move the player past x = 4 once play has begun.
        Play.Hold(0.5f, KeyCode.D);
        Assert.True(Play.Player.position.x > 4f);
    }

    [Fact]
    public void DialogLineKeepsTheTextAfterAFurtherEqualsSign()
    {
        Play.Start(skipDialog: false);
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Space);
        // The expected line holds several '=' signs, and it must arrive whole.
        Assert.Equal("Keys: move=WASD, slash=Mouse0, shoot=E, deflect=Q.", Shown("Guide"));
    }

    [Fact]
    public void MissingDialogFileIsSkipped()
    {
        Level.Build();
        // The file is swapped after Build but before the first frame runs. A missing file must
        // lead straight to play, with time running.
        Level.controller.startingDialogFile = "missing.txt";
        Engine.Frame();
        Assert.Equal(EGameState.FIRST_TEST, GameController.state);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Level.controller.playerMovement.enabled);
    }

    [Fact]
    public void PauseMenuStopsTimeAndItsButtonsResumeOrLeave()
    {
        Play.Start(skipDialog: false);
        Play.Press(KeyCode.Escape);
        // Resuming during the opening dialog leaves time at 0, because the dialog still holds it.
        Level.controller.Resume();
        Assert.Equal(0f, Time.timeScale);
        Play.SkipDialog();
        Assert.Equal(1f, Time.timeScale);
        Input.Hold(KeyCode.W, true);
        Engine.Run(0.1f);
        var footsteps = Level.controller.playerMovement.footstepsSource;
        Assert.True(footsteps.activeSelf);
        // Escape while W is held stops time and footsteps and shows the menu. The player's y must
        // not change over the paused half second.
        Play.Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(footsteps.activeSelf);
        Assert.True(Level.controller.pauseMenu.activeSelf);
        var y = Play.Player.position.y;
        Engine.Run(0.5f);
        Assert.Equal(y, Play.Player.position.y);
        Level.controller.Resume();
        Assert.False(Level.controller.pauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Level.controller.LeaveScene();
        Assert.Equal("StartScene", SceneManager.loadedScene);
    }
}
