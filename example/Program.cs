/*
 * Reads each command as whitespace-separated words and maps it onto the stub Input and Engine, so
 * game time passes only in the frames a command runs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: builds the level (or, with the argument ProjectileTest, the tester turret's scene),
// then runs one typed command a line and prints the screen after each.
Level.Build(args.FirstOrDefault() == "ProjectileTest");
// One frame runs before the first screen so that every Awake and Start has already run.
Engine.Frame();
Screen();
string line;
// The loop stops once a scene load is recorded, which also unloads the level, or when input ends.
while (SceneManager.loadedScene == null && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words[0])
        {
            // A pressed key counts only in the single frame run here, since each frame clears
            // presses. Hold and release run no frame, so a wait must follow to see them act.
            case "press": Input.Press(Enum.Parse<KeyCode>(words[1], true)); Engine.Frame(); break;
            case "hold": case "release": Input.Hold(Enum.Parse<KeyCode>(words[1], true), words[0] == "hold"); break;
            case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2])); break;
            // Frames are 0.02 s long, so wait 1 runs 50 frames.
            case "wait": Engine.Run(Number(words[1])); break;
            case "call" when words[1] == "Resume": GameController.instance.Resume(); break;
            case "call" when words[1] == "LeaveScene": GameController.instance.LeaveScene(); break;
            default: throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("can't read: " + line + " (press KEY, hold KEY, release KEY, mouse X Y, wait SECONDS, call Resume|LeaveScene)");
        continue;
    }
    Screen();
}

static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

static void Screen()
{
    if (SceneManager.loadedScene != null)
    {
        Console.WriteLine("scene " + SceneManager.loadedScene);
        return;
    }
    // This picks the first dialog box whose own object is active.
    var shown = Level.dialogs.FirstOrDefault(d => d.gameObject.activeSelf);
    Console.WriteLine($"state {GameController.state} | health {Level.hud.healthBar.fillAmount:0.00} | killed {Level.hud.harmlessCounter.text ?? "0"}" +
                      $" | menu {(GameController.instance.pauseMenu.activeSelf ? "shown" : "hidden")}" +
                      (shown ? $" | dialog {shown.name.text}: {shown.text.text}" : ""));
    foreach (var sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled))
        Console.WriteLine($"  {sprite.gameObject.name} {(Vector2)sprite.transform.position} {sprite.sprite.name}");
}
