/*
 * Tests the health and cooldown trackers on their own. 5 - 2 gives 3, taking 7 clamps to 0, and
 * healing 10 clamps to the max of 5.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void HealthStaysBetweenZeroAndMaxAndReportsEachChange()
    {
        var hp = new HealthTracker(5f);
        var seen = new List<float>();
        hp.onChanged.AddListener(seen.Add);
        hp.TakeDamage(2f);
        hp.TakeDamage(7f);
        Assert.True(hp.IsDepleted);
        hp.Heal(10f);
        Assert.Equal(new[] { 3f, 0f, 5f }, seen);
    }

    [Fact]
    public void CooldownIsReadyFirstThenAfterItsDurationOfScaledTime()
    {
        Engine.Reset();
        var cd = new CooldownTracker { duration = 0.5f };
        Assert.True(cd.IsReady());
        cd.Set();
        Engine.Run(0.4f);
        Assert.False(cd.IsReady());
        // Zero time scale freezes the cooldown. 0.4 s plus 0.2 s of scaled time passes the 0.5 s
        // duration.
        Time.timeScale = 0f;
        Engine.Run(1f);
        Assert.False(cd.IsReady());
        Time.timeScale = 1f;
        Engine.Run(0.2f);
        Assert.True(cd.IsReady());
    }
}
