/*
 * Helpers that drive the level as a player would, through simulated input and whole frames. Start
 * builds the level, runs one frame and can skip the opening dialog; Press, Hold and Aim each set
 * input and then advance frames. Until steps frames under a time limit, and the properties read
 * player and scene state for assertions. Parallel test runs are turned off, so each test has the
 * static Engine, Level and Input state to itself.
 */
using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene as a player would.</summary>
static class Play
{
    public static void Start(bool projectileTest = false, bool skipDialog = true)
    {
        Level.Build(projectileTest);
        Engine.Frame();
        if (skipDialog) SkipDialog();
    }

    /// <summary>
    /// There is no cap on the presses: this returns only once no dialog in Level.dialogs is active.
    /// </summary>
    public static void SkipDialog()
    {
        while (Level.dialogs.Exists(d => d.gameObject.activeSelf)) Press(KeyCode.Space);
    }

    public static void Press(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame();
    }

    public static void Hold(float seconds, params KeyCode[] keys)
    {
        foreach (var key in keys) Input.Hold(key, true);
        Engine.Run(seconds);
        foreach (var key in keys) Input.Hold(key, false);
        // One frame runs with the keys released before the caller checks anything.
        Engine.Frame();
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds; true if it held.</summary>
    public static bool Until(Func<bool> condition, float seconds = 5f)
    {
        // The frame count is the number of frames in the given seconds. The condition is checked
        // once more after the loop, so the result also covers the last frame.
        for (var i = 0; i < seconds / Engine.FrameTime && !condition(); i++) Engine.Frame();
        return condition();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static Transform Player => PlayerControls.player.transform;
    public static float Health => PlayerControls.player.hp.Health;
    public static RangedProjectile[] Projectiles => UnityEngine.Object.FindObjectsOfType<RangedProjectile>();
    public static string Sprite(string name) => Find(name).GetComponent<SpriteRenderer>().sprite.name;

    public static void Aim(GameObject target)
    {
        Input.mousePosition = target.transform.position;
        Engine.Frame();
    }
}
